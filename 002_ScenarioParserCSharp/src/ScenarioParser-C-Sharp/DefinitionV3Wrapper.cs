/*
 * Adapts a version-3 scenario definition object to the abstract Definition API, reading only the
 * first entry of its Scenarios list. Read members pull media types, localized names, parameter
 * sets and internal file paths from the wrapped object. GetComponentInstances builds
 * ComponentInstance trees from each component instance's parameter sets, resolving extended values
 * through ValueExResolver; localized names go through the base class's ResolveUidRef. Edit members
 * forward to the wrapped definition, and ToJson serializes that same object.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using ComponentsParser;

namespace ScenarioParser
{
    /// <summary>
    /// Nothing is cached here, so each query reads the wrapped object's current contents.
    /// </summary>
    class DefinitionV3Wrapper : Definition
    {
        DefinitionV3.Scenario_definition Definition { get; }

        /// <summary>
        /// Private by default, so instances come only from Create.
        /// </summary>
        DefinitionV3Wrapper(DefinitionV3.Scenario_definition definition)
        {
            Definition = definition;
        }

        /// <summary>
        /// Returns null for a null definition instead of throwing, so callers must check the
        /// result.
        /// </summary>
        public static DefinitionV3Wrapper Create(DefinitionV3.Scenario_definition definition)
        {
            if (definition is null)
            {
                return null;
            }
            return new DefinitionV3Wrapper(definition);
        }

        /// <summary>
        /// Only the first scenario counts; a null or empty Scenarios list yields null, which the
        /// members below treat as no data.
        /// </summary>
        DefinitionV3.Scenarios Scenario => Definition.Scenarios?.FirstOrDefault();

        /// <summary>
        /// True when there is no scenario or it has no component instances, for example a
        /// definition with an empty Component_instances array.
        /// </summary>
        public override bool IsEmpty => Scenario is null || Scenario.Component_instances is null || !Scenario.Component_instances.Any();

        /// <summary>
        /// Entries without a media type are skipped, so the list can be shorter than
        /// Scenario_inputs; a missing scenario or input list gives an empty list.
        /// </summary>
        public override List<string> InputMediaTypes =>
            Scenario?.Scenario_inputs == null
            ? new List<string>()
            : Scenario.Scenario_inputs.Where(input => input.Media_type != null).Select(input => input.Media_type).ToList();

        /// <summary>
        /// Same filtering as InputMediaTypes, applied to the scenario outputs.
        /// </summary>
        public override List<string> OutputMediaTypes =>
            Scenario?.Scenario_outputs == null
            ? new List<string>()
            : Scenario.Scenario_outputs.Where(output => output.Media_type != null).Select(output => output.Media_type).ToList();

        /// <summary>
        /// Returns null when the scenario has no display name or ResolveUidRef cannot produce a
        /// value for the culture.
        /// </summary>
        public override string GetDisplayName(string cultureName)
        {
            string value;
            if (Scenario?.Display_name != null
                && ResolveUidRef(Scenario.Display_name.Uid_type, Scenario.Display_name.Uid_ref, cultureName, out value))
            {
                return value;
            }
            return null;
        }

        /// <summary>
        /// Yields one entry per top-level parameter set in declaration order; the list is empty
        /// when the definition has none.
        /// </summary>
        public override List<ScenarioParameterSet> GetParameterSetList(string cultureName)
        {
            var scenarioParameterSetList = new List<ScenarioParameterSet>();
            if (Definition.Parameter_sets != null)
            {
                foreach (DefinitionV3.Parameter_sets parameterSet in Definition.Parameter_sets)
                {
                    string displayName;
                    // A missing or unresolvable name becomes an empty string rather than null, so
                    // every entry has a non-null display name.
                    if (parameterSet.Display_name == null || !ResolveUidRef(parameterSet.Display_name.Uid_type, parameterSet.Display_name.Uid_ref, cultureName, out displayName))
                    {
                        displayName = "";
                    }
                    scenarioParameterSetList.Add(new ScenarioParameterSet(parameterSet.Id, displayName));
                }
            }
            return scenarioParameterSetList;
        }

        /// <summary>
        /// Builds one ComponentInstance per scenario component instance, in order, and succeeds
        /// with an empty list when there are no component instances or no connections. Returns
        /// DefinitionDoesNotExists as soon as one of a built instance's
        /// EnabledInternalComponentInstances names a component the parser does not know; the out
        /// list then holds only the instances built before it.
        /// </summary>
        public override Error.ErrorType GetComponentInstances(ComponentsParser.Parser componentParser, CultureInfo culture, string fileLocationBaseDir, string selectedParameterSetId, out List<ComponentInstance> componentInstances)
        {
            componentInstances = new List<ComponentInstance>();

            if (Scenario?.Component_instances == null)
            {
                return Error.ErrorType.Success;
            }

            // Connections are gathered once and handed to every ComponentInstance.
            var connections = GetConnections();
            // Without connections no instance is built, even when component instances are listed.
            if (!connections.Any())
            {
                return Error.ErrorType.Success;
            }

            string parameterSetId;
            // Example: sets with ids "a" and "b" and a selection of "c" fall back to "a"; with no
            // parameter sets, a null or empty selection is kept as is and any other value becomes
            // null.
            if (IsValidParameterSetId(selectedParameterSetId))
            {
                parameterSetId = selectedParameterSetId;
            }
            else
            {
                parameterSetId = DefaultParameterSetId;
            }

            foreach (DefinitionV3.Component_instances compInst in Scenario.Component_instances)
            {
                var componentInstance = new ComponentInstance(
                    compInst.Id, compInst.Name, compInst.Component, connections,
                    GetScenarioInputNames(), parameterSetId, componentParser);

                if (compInst.Parameter_sets != null)
                {
                    // Each parameter set of the component becomes a group; its parameters,
                    // internal instances and sub instances all share its group id.
                    foreach (DefinitionV3.Parameter_set paramSet in compInst.Parameter_sets)
                    {
                        // Set the parameter set id for all component groups, because grouping information is not used.
                        string groupId = paramSet.Id;
                        // A set without an id gets a fresh GUID, so two id-less sets never share a
                        // group.
                        if (string.IsNullOrEmpty(groupId))
                        {
                            groupId = GetUniqueId();
                        }

                        if (paramSet.Parameters != null)
                        {
                            foreach (DefinitionV3.Parameter param in paramSet.Parameters)
                            {
                                // The extract directory name is a plain concatenation, for example
                                // instance "Cam" and key "model" give "Cammodel".
                                string extracDirName = compInst.Name + param.Key;
                                ComponentParameter compParam = ConvertToComponentParameter(
                                    param, groupId, culture, fileLocationBaseDir, extracDirName);
                                componentInstance.ComponentParameters.Add(compParam);
                            }
                        }

                        if (paramSet.Internal_component_instances != null)
                        {
                            foreach (DefinitionV3.Internal_component_instances internalCompInst in paramSet.Internal_component_instances)
                            {
                                // Each internal instance carries the group id of the set it is
                                // declared in.
                                var internalComponentInstance =
                                    new InternalComponentInstance(groupId, internalCompInst.Name, internalCompInst.Component);
                                if (internalCompInst.Parameters != null)
                                {
                                    foreach (DefinitionV3.Parameter param in internalCompInst.Parameters)
                                    {
                                        // Example: instance "Cam", internal instance "Det" and key
                                        // "th" give "CamDetth".
                                        string extracDirName = compInst.Name + internalCompInst.Name + param.Key;
                                        ComponentParameter compParam = ConvertToComponentParameter(
                                            param, groupId, culture, fileLocationBaseDir, extracDirName);
                                        internalComponentInstance.ComponentParameters.Add(compParam);
                                    }
                                }
                                componentInstance.InternalComponentInstances.Add(internalComponentInstance);
                            }
                        }

                        if (paramSet.Sub_component_instances != null)
                        {
                            foreach (DefinitionV3.Sub_component_instances subCompInst in paramSet.Sub_component_instances)
                            {
                                // Built the same way as internal instances, passing Sub_process
                                // where those pass Component.
                                var subComponentInstance =
                                    new SubComponentInstance(groupId, subCompInst.Name, subCompInst.Sub_process);
                                if (subCompInst.Parameters != null)
                                {
                                    foreach (DefinitionV3.Parameter param in subCompInst.Parameters)
                                    {
                                        string extracDirName = compInst.Name + subCompInst.Name + param.Key;
                                        ComponentParameter compParam = ConvertToComponentParameter(
                                            param, groupId, culture, fileLocationBaseDir, extracDirName);
                                        subComponentInstance.ComponentParameters.Add(compParam);
                                    }
                                }
                                componentInstance.SubComponentInstances.Add(subComponentInstance);
                            }
                        }
                    }
                }

                // Check if internal components exist.
                if (componentInstance.EnabledInternalComponentInstances.Any(
                    internalCompInst => !IsValidComponent(internalCompInst.Component, componentParser)))
                {
                    // Returning here stops the loop, so later component instances are not built.
                    return Error.ErrorType.DefinitionDoesNotExists;
                }

                // Only instances that pass the internal component check reach the out list.
                componentInstances.Add(componentInstance);
            }

            return Error.ErrorType.Success;
        }

        /// <summary>
        /// Takes the first internal file whose Uid equals uidRef. Returns null when none matches or
        /// its Name is empty, the bare Name when Location is empty, and otherwise
        /// Path.Combine(Location, Name), for example "res" and "a.bin" give "res\a.bin" on Windows.
        /// </summary>
        public override string GetInternalFilePath(string uidRef)
        {
            var internalFileInfo = Definition.Internal_files?.FirstOrDefault(internalFile => internalFile.Uid == uidRef);
            if (internalFileInfo is null)
            {
                return null;
            }
            if (string.IsNullOrEmpty(internalFileInfo.Name))
            {
                return null;
            }
            if (string.IsNullOrEmpty(internalFileInfo.Location))
            {
                return internalFileInfo.Name;
            }
            return Path.Combine(internalFileInfo.Location, internalFileInfo.Name);
        }

        /// <summary>
        /// Only Japanese and English tables are read: a culture whose two-letter language is "ja"
        /// uses Ja, every other culture, such as "fr-FR", uses En. A missing table, a missing key
        /// or a non-string value yields null.
        /// </summary>
        public override string GetI18nValue(CultureInfo culture, string uidRef)
        {
            string language = culture.TwoLetterISOLanguageName;
            object value = null;
            if (language == "ja")
            {
                Definition.I18n?.Ja?.TryGetValue(uidRef, out value);
            }
            else
            {
                Definition.I18n?.En?.TryGetValue(uidRef, out value);
            }
            return value as string;
        }

        /// <summary>
        /// Writes 3 into the wrapped definition's Format_version before serializing, so the call
        /// changes the definition as well as returning its JSON.
        /// </summary>
        public override string ToJson()
        {
            // Set the format version.
            Definition.Format_version = 3;

            // Serialize as JSON.
            return Newtonsoft.Json.JsonConvert.SerializeObject(Definition);
        }

        /// <summary>
        /// Flattens each connection's source and target type, name and io into a
        /// ScenarioConnection, keeping their order; a missing scenario or connection list gives an
        /// empty list.
        /// </summary>
        List<ScenarioConnection> GetConnections()
        {
            if (Scenario?.Connections == null)
            {
                return new List<ScenarioConnection>();
            }
            return Scenario.Connections.Select(conn =>
                new ScenarioConnection(
                    conn.Source.Type, conn.Source.Name, conn.Source.Io,
                    conn.Target.Type, conn.Target.Name, conn.Target.Io)).ToList();
        }

        /// <summary>
        /// Takes the names of all scenario inputs, unlike InputMediaTypes, which drops entries
        /// without a media type.
        /// </summary>
        List<string> GetScenarioInputNames()
        {
            if (Scenario?.Scenario_inputs == null)
            {
                return new List<string>();
            }
            return Scenario.Scenario_inputs.Select(input => input.Name).ToList();
        }

        /// <summary>
        /// A non-empty plain Value always wins, and the plain Value is also returned, even if null
        /// or empty, when there are no extended values. Otherwise each Value_ex entry is resolved
        /// through ValueExResolver against fileLocationBaseDir combined with extractDirectoryName.
        /// The first resolver's return value becomes the parameter's value, and every entry's out
        /// string is appended to the list, so two entries give a value from the first and a list of
        /// two strings.
        /// </summary>
        ComponentParameter ConvertToComponentParameter(
            DefinitionV3.Parameter parameter, string groupId,
            CultureInfo culture, string fileLocationBaseDir, string extractDirectoryName)
        {
            if (!string.IsNullOrEmpty(parameter.Value) || parameter.Value_ex?.Values == null)
            {
                return new ComponentParameter(groupId, parameter.Key, parameter.Value);
            }

            string value = null;
            var valueList = new List<string>();
            string fileLocationDir = Path.Combine(fileLocationBaseDir, extractDirectoryName);
            bool firstValue = true;
            foreach (DefinitionV3.Values values in parameter.Value_ex.Values)
            {
                string valueStr;
                string valueExStr = ValueExResolver.Create(
                    this, parameter.Value_ex.Type, values.Uid_type, values.Uid_ref, culture, fileLocationDir).Resolve(out valueStr);
                if (firstValue)
                {
                    value = valueExStr;
                    firstValue = false;
                }
                valueList.Add(valueStr);
            }

            return new ComponentParameter(groupId, parameter.Key, value, valueList, extractDirectoryName);
        }

        /// <summary>
        /// With parameter sets defined, only an exact id match is valid, so null or empty is
        /// rejected; without them only null or empty is valid.
        /// </summary>
        bool IsValidParameterSetId(string parameterSetId)
        {
            if (Definition.Parameter_sets != null)
            {
                return Definition.Parameter_sets.Any(parameterSet => parameterSet.Id == parameterSetId);
            }
            return string.IsNullOrEmpty(parameterSetId);
        }

        /// <summary>
        /// Null when there are no parameter sets or the first one has no id.
        /// </summary>
        string DefaultParameterSetId => Definition.Parameter_sets?.FirstOrDefault()?.Id;

        /// <summary>
        /// The edit members delegate to methods of the wrapped definition and return their results
        /// unchanged.
        /// </summary>
        public override bool UpdateScenarioDisplayName(string locale, string name)
        {
            return Definition.UpdateScenarioDisplayName(locale, name);
        }

        public override bool UpdateScenarioParameterSetName(string parameterSetId, string locale, string name)
        {
            return Definition.UpdateScenarioParameterSetName(parameterSetId, locale, name);
        }

        public override string CopyScenarioParameterSet(string srcParameterSetId)
        {
            return Definition.CopyScenarioParameterSet(srcParameterSetId);
        }

        public override string AddInternalFileInfo(string fileName, string entryDirPath)
        {
            return Definition.AddInternalFileInfo(fileName, entryDirPath);
        }

        public override bool UpdateComponentInstanceParameterValue(string paramSetId, string componentName, string parameterKey, string value)
        {
            return Definition.UpdateComponentInstanceParameterValue(paramSetId, componentName, parameterKey, value);
        }

        /// <summary>
        /// Builds a Value_ex of the given type, where each tuple maps Item1 to Uid_ref and Item2 to
        /// Uid_type, so callers pass (ref, type) in that order.
        /// </summary>
        public override bool UpdateComponentInstanceParameterValueEx(string paramSetId, string componentName, string parameterKey, string valueType, (string, string)[] values)
        {
            var valueEx = new DefinitionV3.Value_ex() {
                Type = valueType,
                Values = values.Select(v => new DefinitionV3.Values() {
                    Uid_ref = v.Item1, Uid_type = v.Item2
                }).ToArray()
            };
            return Definition.UpdateComponentInstanceParameterValueEx(paramSetId, componentName, parameterKey, valueEx);
        }
    }
}
