/*
 * Models one component placed in a scenario and derives what it reports from two sources: the
 * scenario's connection list and three lists of parameters and nested instances. The constructor
 * keeps only the connections whose source or target name equals this component's name. It splits
 * outgoing ones into edges to scenario outputs and edges to next components, and incoming ones
 * into edges from scenario inputs and edges from previous components. The parameter and instance
 * lists start empty, and queries read only the entries whose group id equals the parameter set id
 * given at construction. Every derived property is recomputed on each read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ComponentsParser;
using IniParser;
using IniParser.Model;

namespace ScenarioParser
{
    internal class ComponentInstance : ScenarioComponentInfo
    {
        /// <summary>
        /// Connections in which this component is the source; split below by whether the target is
        /// a scenario output.
        /// </summary>
        private List<ScenarioConnection> ConnectionsFrom { get; set; }
        private IEnumerable<ScenarioConnection> EndConnections { get { return ConnectionsFrom.Where(conn => conn.IsEnd); } }
        private IEnumerable<ScenarioConnection> ConnectionsToNext { get { return ConnectionsFrom.Where(conn => !conn.IsEnd); } }

        // 接続されていない結果は出力する必要はない。
        // 出力を無効にした場合、他のコンポーネントから結果をつなげていても、出力されないようにすると、
        // 実行途中で失敗してしまうことがある。
        public override bool NeedToOutput
        {
            // True only when at least one outgoing connection reaches a scenario output; the value
            // is derived, so the setter throws.
            get { return ConnectionsFrom.Any(conn => conn.IsEnd); }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Connections in which this component is the target; split below by whether the source is
        /// a scenario input.
        /// </summary>
        private List<ScenarioConnection> ConnectionsTo { get; set; }
        private IEnumerable<ScenarioConnection> StartConnections { get { return ConnectionsTo.Where(conn => conn.IsStart); } }
        private IEnumerable<ScenarioConnection> ConnectionsFromPrev { get { return ConnectionsTo.Where(conn => !conn.IsStart); } }

        public override List<string> OutputDirNames { get; set; }
        public override Dictionary<string, int> ScenarioInputKeysToIndex { get; internal set; }

        internal List<ComponentParameter> ComponentParameters { get; private set; }
        internal List<InternalComponentInstance> InternalComponentInstances { get; private set; }
        internal List<SubComponentInstance> SubComponentInstances { get; private set; }

        private ComponentsParser.Parser ComponentParser { get; set; }

        public ComponentInstance(string id, string name, string component, List<ScenarioConnection> connections, List<string> scenarioInputNames, string scenarioParameterSetId, ComponentsParser.Parser componentParser) : base(id, name, component)
        {
            // Matching is by Name, not by id.
            ConnectionsFrom = connections.FindAll(conn => conn.Source.Name == Name);
            ConnectionsTo = connections.FindAll(conn => conn.Target.Name == Name);
            EnabledGroupId = scenarioParameterSetId;
            // One entry per edge to a scenario output, holding that output's name.
            OutputDirNames = EndConnections.Select(conn => conn.Target.Name).ToList();

            // Maps each target io fed by a scenario input to that input's position in
            // scenarioInputNames. For example, with inputs [a, b] and start edges a→x, b→x, b→y,
            // the pairs are (x,0), (x,1), (y,1); grouping keeps the first, giving {x:0, y:1}.
            // Start edges whose source is not in the list are dropped.
            ScenarioInputKeysToIndex = scenarioInputNames.ToList().SelectMany((inputName, index) => StartConnections.Where(conn => conn.Source.Name == inputName).Select(conn => new { io = conn.Target.Io, index = index })).GroupBy(x => x.io).ToDictionary(group => group.Key, group => group.First().index);

            ComponentParameters = new List<ComponentParameter>();
            InternalComponentInstances = new List<InternalComponentInstance>();
            SubComponentInstances = new List<SubComponentInstance>();

            ComponentParser = componentParser;
        }

        /// <summary>
        /// A predecessor linked through several ios appears once per edge here; PrevNameToInputKeys
        /// groups those ios by predecessor name.
        /// </summary>
        public override List<string> PrevNames { get { return ConnectionsFromPrev.Select(conn => conn.Source.Name).ToList(); } }
        public override Dictionary<string, List<string>> PrevNameToInputKeys { get { return ConnectionsFromPrev.GroupBy(conn => conn.Source.Name).ToDictionary(g => g.Key, g => g.Select(conn => conn.Target.Io).ToList()); } }
        public override List<string> NextNames { get { return ConnectionsToNext.Select(conn => conn.Target.Name).ToList(); } }

        public override string OutputKey
        {
            // Only the source io of the first outgoing connection is reported; it is null when
            // there are no outgoing connections.
            get { return ConnectionsFrom.FirstOrDefault()?.Source.Io; }
            set { throw new NotSupportedException(); }
        }
        internal override List<ScenarioInputInfo> InputInfos
        {
            get
            {
                // Scenario-input edges become inputs read from "config". Their key is the source
                // name with ScenarioInputPrefix cut off by length and
                // EsaWorkDirScenarioInputPrefix put in front, so "ScenarioInput-1" becomes
                // "inputfile1". Edges from previous components keep the predecessor's name and io.
                return StartConnections.Select(conn => new ScenarioInputInfo(conn.Target.Io, "config", ScenarioConnection.EsaWorkDirScenarioInputPrefix + conn.Source.Name.Substring(ScenarioConnection.ScenarioInputPrefix.Length))).Concat(ConnectionsFromPrev.Select(conn => new ScenarioInputInfo(conn.Target.Io, conn.Source.Name, conn.Source.Io))).ToList();
            }
        }

        private string EnabledGroupId { get; set; }
        /// <summary>
        /// The three Enabled lists keep only the entries whose GroupId equals the parameter set id
        /// passed to the constructor.
        /// </summary>
        internal List<ComponentParameter> EnabledComponentParameters { get { return ComponentParameters.FindAll(compParam => compParam.GroupId == EnabledGroupId); } }
        internal List<InternalComponentInstance> EnabledInternalComponentInstances { get { return InternalComponentInstances.FindAll(internalCompInst => internalCompInst.GroupId == EnabledGroupId); } }
        internal List<SubComponentInstance> EnabledSubComponentInstances { get { return SubComponentInstances.FindAll(subCompInst => subCompInst.GroupId == EnabledGroupId); } }
        internal override List<ScenarioSubComponentInfo> SubProcesses { get { return EnabledSubComponentInstances.ConvertAll(subCompInst => (ScenarioSubComponentInfo)subCompInst); } }

        /// <summary>
        /// LastOrDefault means the last enabled CAD version parameter wins; with none, CadVersion
        /// is null.
        /// </summary>
        internal ComponentParameter CadVersionParameter { get { return EnabledComponentParameters.LastOrDefault(compParam => compParam.IsCadVersion); } }
        public override string CadVersion { get { return CadVersionParameter?.Value; } }

        internal ComponentParameter EnvironmentVariablesParameter { get { return EnabledComponentParameters.LastOrDefault(compParam => compParam.IsCustomEnvironmentVariables); } }
        public override Dictionary<string, string> EnvironmentVariables
        {
            get
            {
                Dictionary<string, string> environmentVariables;
                // When parsing reports failure, an empty dictionary is returned rather than null.
                if (IniFile.ParseIniString(EnvironmentVariablesParameter?.Value, out environmentVariables))
                {
                    return environmentVariables;
                }
                return new Dictionary<string, string>();
            }
        }

        internal ComponentParameter CheckerSettingParameter { get { return EnabledComponentParameters.LastOrDefault(compParam => compParam.IsCheckerSettingText); } }
        internal override string CheckerSetting
        {
            get { return CheckerSettingParameter?.Value; }
            set { throw new NotSupportedException(); }
        }

        internal ComponentParameter CustomParameter { get { return EnabledComponentParameters.LastOrDefault(compParam => compParam.IsCustomParameters); } }
        /// <summary>
        /// Enabled parameters that are none of the four special kinds (environment variables, CAD
        /// version, checker setting, custom parameters).
        /// </summary>
        internal IEnumerable<ComponentParameter> NormalParameters { get { return EnabledComponentParameters.Where(compParam => !compParam.IsCustomEnvironmentVariables && !compParam.IsCadVersion && !compParam.IsCheckerSettingText && !compParam.IsCustomParameters); } }

        public override Dictionary<string, string> Parameters
        {
            get
            {
                // Later writes override earlier ones in this order: normal parameters, then
                // entries parsed from the custom parameter text, then internal component
                // parameters. For example, normal a=1 followed by custom text a=2 yields a=2.
                // Internal component keys are built by IniFile.InternalKey from the section name.
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                foreach (ComponentParameter compParam in NormalParameters)
                {
                    parameters[compParam.Key] = compParam.Value;
                }
                Dictionary<string, string> customParameters;
                if (IniFile.ParseIniString(CustomParameter?.Value, out customParameters))
                {
                    foreach (KeyValuePair<string, string> customParameter in customParameters)
                    {
                        parameters[customParameter.Key] = customParameter.Value;
                    }
                }

                foreach (InternalComponentInstance internalCompInst in EnabledInternalComponentInstances)
                {
                    string sectionName;
                    // Internal instances whose component has no section name in the component
                    // parser add nothing.
                    if (ComponentParser.GetSectionName(internalCompInst.Component, out sectionName))
                    {
                        foreach (ComponentParameter compParam in internalCompInst.NormalParameters)
                        {
                            parameters[IniFile.InternalKey(sectionName, compParam.Key)] = compParam.Value;
                        }
                        if (internalCompInst.CustomParameter != null)
                        {
                            Dictionary<string, string> internalCustomParameters;
                            if (IniFile.ParseIniString(internalCompInst.CustomParameter?.Value, out internalCustomParameters))
                            {
                                foreach (KeyValuePair<string, string> customParameter in internalCustomParameters)
                                {
                                    parameters[IniFile.InternalKey(sectionName, customParameter.Key)] = customParameter.Value;
                                }
                            }
                        }
                    }
                }

                return parameters;
            }
        }

        /// <summary>
        /// Collects this component's enabled parameters plus all parameters of the enabled internal
        /// and sub instances, not just their enabled ones. It keeps those that have additional
        /// values and groups them by ExtractDirectoryName, so each directory maps to the flattened
        /// list of its values.
        /// </summary>
        public override Dictionary<string, List<string>> InternalFiles { get { return EnabledComponentParameters.Concat(EnabledInternalComponentInstances.SelectMany(internalCompInst => internalCompInst.ComponentParameters)).Concat(EnabledSubComponentInstances.SelectMany(subCompInst => subCompInst.ComponentParameters)).Where(compParam => compParam.AdditionalValues.Any()).GroupBy(compParam => compParam.ExtractDirectoryName).ToDictionary(g => g.Key, g => g.SelectMany(p => p.AdditionalValues).ToList()); } }
    }
}
