/*
 * Declares the abstract Definition base that version-specific wrappers such as DefinitionV3Wrapper
 * extend, along with the two interfaces it satisfies: IDefinition for reading scenarios and
 * IEditableDefinition for editing and serializing them. Members that both interfaces declare, such
 * as IsEmpty and GetDisplayName, are implemented once by the base class. The base also supplies
 * helpers for subclasses: GUID generation, localized uid resolution that turns failures into
 * false, and component lookup through the components parser.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using ComponentsParser;

namespace ScenarioParser
{
    abstract class Definition : IEditableDefinition, IDefinition
    {
        /// <summary>
        /// Gets a value indicating whether the component instance is empty.
        /// </summary>
        public abstract bool IsEmpty { get; }

        public abstract List<string> InputMediaTypes { get; }
        public abstract List<string> OutputMediaTypes { get; }

        public abstract string GetDisplayName(string cultureName);

        /// <summary>
        /// Default for definitions without parameter sets: an empty list, never null.
        /// </summary>
        public virtual List<ScenarioParameterSet> GetParameterSetList(string cultureName)
        {
            return new List<ScenarioParameterSet>();
        }

        public abstract Error.ErrorType GetComponentInstances(ComponentsParser.Parser componentParser, CultureInfo culture, string fileLocationBaseDir,
            string selectedParameterSetId, out List<ComponentInstance> componentInstances);

        public abstract string GetInternalFilePath(string uidRef);

        public abstract string GetI18nValue(CultureInfo culture, string uidRef);

        public abstract bool UpdateScenarioDisplayName(string locale, string name);
        public abstract bool UpdateScenarioParameterSetName(string parameterSetId, string locale, string name);
        public abstract string CopyScenarioParameterSet(string srcParameterSetId);
        public abstract string AddInternalFileInfo(string fileName, string entryDirPath);
        public abstract bool UpdateComponentInstanceParameterValue(string paramSetId, string componentName, string parameterKey, string value);
        public abstract bool UpdateComponentInstanceParameterValueEx(string paramSetId, string componentName, string parameterKey, string valueType, (string, string)[] values);
        public abstract string ToJson();

        /// <summary>
        /// Each call returns a new GUID string, used where a group needs an id the definition does
        /// not provide.
        /// </summary>
        protected string GetUniqueId() => Guid.NewGuid().ToString();

        /// <summary>
        /// Returns false without resolving when uidRef is null or empty. Any exception from
        /// UidRefResolver is swallowed and reported as false, as is a null result, so callers see
        /// either success with a non-null value or failure.
        /// </summary>
        protected bool ResolveUidRef(string uidType, string uidRef, string cultureName, out string value)
        {
            value = null;
            if (string.IsNullOrEmpty(uidRef))
            {
                return false;
            }
            try
            {
                value = UidRefResolver.Create(this, uidType, uidRef, cultureName).Resolve();
            }
            catch
            {
                // NOP.
            }
            return value != null;
        }

        /// <summary>
        /// A component is valid when the parser finds a section for it; the section name itself is
        /// discarded.
        /// </summary>
        protected static bool IsValidComponent(string component, ComponentsParser.Parser componentParser)
        {
            return componentParser.GetSectionName(component, out _);
        }
    }

    /// <summary>
    /// What EsaScenarioParser reads from a scenario definition.
    /// </summary>
    interface IDefinition
    {
        bool IsEmpty { get; }
        List<string> InputMediaTypes { get; }
        List<string> OutputMediaTypes { get; }
        string GetDisplayName(string cultureName);
        List<ScenarioParameterSet> GetParameterSetList(string cultureName);
        Error.ErrorType GetComponentInstances(ComponentsParser.Parser componentParser, CultureInfo culture, string fileLocationBaseDir,
            string selectedParameterSetId, out List<ComponentInstance> componentInstances);
    }

    /// <summary>
    /// What EsaScenarioEditor reads and edits in a scenario definition.
    /// </summary>
    interface IEditableDefinition
    {
        /// <summary>
        /// IsEmpty, GetDisplayName and GetParameterSetList repeat IDefinition's members, so one
        /// Definition implementation serves both interfaces.
        /// </summary>
        bool IsEmpty { get; }
        string GetDisplayName(string cultureName);
        List<ScenarioParameterSet> GetParameterSetList(string cultureName);
        bool UpdateScenarioDisplayName(string locale, string name);
        bool UpdateScenarioParameterSetName(string parameterSetId, string locale, string name);
        string CopyScenarioParameterSet(string srcParameterSetId);
        string AddInternalFileInfo(string fileName, string entryDirPath);
        bool UpdateComponentInstanceParameterValue(string paramSetId, string componentName, string parameterKey, string value);
        bool UpdateComponentInstanceParameterValueEx(string paramSetId, string componentName, string parameterKey, string valueType, (string, string)[] values);
        string ToJson();
    }
}
