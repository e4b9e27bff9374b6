/*
 * Maps the keys of the format 3 scenario definition onto nested classes for Newtonsoft.Json. The
 * root holds scenarios, parameter sets, internal files and i18n texts. Each scenario holds its
 * component instances, its scenario inputs and outputs, and the connections between them, and each
 * component instance holds one Parameter_set per parameter set. All properties share two rules: a
 * document may leave any key out, and writing leaves out any property whose value is null. Display
 * names and value_ex values point elsewhere through a uid_type and uid_ref pair instead of holding
 * text.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

namespace ScenarioParser
{
    /// <summary>
    /// scenario.json of format 3 (and above): the scenario's parameter sets, and each component's values per set.
    /// Fields that this code doesn't read are kept in AdditionalProperties, so that ToJson writes them back.
    /// </summary>
    internal class DefinitionV3
    {
        /// <summary>
        /// Root object of the document. A reference-typed property whose key is absent stays null
        /// after reading, except Internal_files, which keeps its empty initial collection.
        /// </summary>
        public class Scenario_definition
        {
            /// <summary>
            /// The initializer means a document without format_version still reads as 3. Being a
            /// plain double, it is never null, so it is always written.
            /// </summary>
            [JsonProperty("format_version", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public double Format_version { get; set; } = 3;

            [JsonProperty("scenarios", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public ICollection<Scenarios> Scenarios { get; set; }

            /// <summary>
            /// Lists the parameter sets the scenario offers. Each component instance gives its
            /// values per set in its own Parameter_sets, under the set's id.
            /// </summary>
            [JsonProperty("parameter_sets", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public ICollection<Parameter_sets> Parameter_sets { get; set; }

            /// <summary>
            /// Starting with an empty collection lets code add files without a null check. It also
            /// makes a fresh object write an empty internal_files array instead of leaving the key
            /// out.
            /// </summary>
            [JsonProperty("internal_files", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public ICollection<Internal_files> Internal_files { get; set; } = new System.Collections.ObjectModel.Collection<Internal_files>();

            /// <summary>
            /// Holds the texts that Display_name references point to.
            /// </summary>
            [JsonProperty("i18n", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public I18n I18n { get; set; }

            [JsonExtensionData]
            public IDictionary<string, object> AdditionalProperties { get; set; } = new Dictionary<string, object>();
        }

        /// <summary>
        /// Names one parameter set: an id, and a display name given as a reference rather than as
        /// text.
        /// </summary>
        public class Parameter_sets
        {
            [JsonProperty("id", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public string Id { get; set; }

            [JsonProperty("display_name", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public Display_name Display_name { get; set; }

            [JsonExtensionData]
            public IDictionary<string, object> AdditionalProperties { get; set; } = new Dictionary<string, object>();
        }

        /// <summary>
        /// One file entry listed with the scenario, with its location, uid and name, any of which
        /// may be absent on reading.
        /// </summary>
        public class Internal_files
        {
            [JsonProperty("location", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public string Location { get; set; }

            [JsonProperty("uid", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public string Uid { get; set; }

            [JsonProperty("name", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public string Name { get; set; }

            [JsonExtensionData]
            public IDictionary<string, object> AdditionalProperties { get; set; } = new Dictionary<string, object>();
        }

        /// <summary>
        /// Text tables keyed by uid for Japanese and English. The values are typed object, so
        /// Newtonsoft.Json yields strings as strings and nested JSON as JToken objects. Keys for
        /// any other language land in AdditionalProperties and are written back unchanged.
        /// </summary>
        public class I18n
        {
            [JsonProperty("ja", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public IDictionary<string, object> Ja { get; set; }

            [JsonProperty("en", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public IDictionary<string, object> En { get; set; }

            [JsonExtensionData]
            public IDictionary<string, object> AdditionalProperties { get; set; } = new Dictionary<string, object>();
        }

        /// <summary>
        /// A reference to text rather than the text itself: uid_type says which table to look in
        /// and uid_ref gives the key there. UidRefResolver accepts the types i18n and
        /// internal_files and throws NotSupportedException for any other.
        /// </summary>
        public class Display_name
        {
            [JsonProperty("uid_ref", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public string Uid_ref { get; set; }

            [JsonProperty("uid_type", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public string Uid_type { get; set; }

            [JsonExtensionData]
            public IDictionary<string, object> AdditionalProperties { get; set; } = new Dictionary<string, object>();
        }

        /// <summary>
        /// One scenario graph: its component instances, its scenario inputs and outputs with their
        /// media types, and the connections that link them by name.
        /// </summary>
        public class Scenarios
        {
            [JsonProperty("connections", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public ICollection<Connections> Connections { get; set; }

            [JsonProperty("scenario_inputs", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public ICollection<Scenario_inputs> Scenario_inputs { get; set; }

            [JsonProperty("scenario_outputs", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public ICollection<Scenario_outputs> Scenario_outputs { get; set; }

            [JsonProperty("component_instances", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public ICollection<Component_instances> Component_instances { get; set; }

            [JsonProperty("display_name", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public Display_name Display_name { get; set; }

            [JsonExtensionData]
            public IDictionary<string, object> AdditionalProperties { get; set; } = new Dictionary<string, object>();
        }

        /// <summary>
        /// One edge of the graph, running from Source to Target.
        /// </summary>
        public class Connections
        {
            [JsonProperty("source", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public Source Source { get; set; }

            [JsonProperty("target", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public Target Target { get; set; }

            [JsonExtensionData]
            public IDictionary<string, object> AdditionalProperties { get; set; } = new Dictionary<string, object>();
        }

        /// <summary>
        /// Names one end of a connection by its type and name, plus the io key on that end.
        /// </summary>
        public class Source
        {
            [JsonProperty("type", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public string Type { get; set; }

            [JsonProperty("name", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public string Name { get; set; }

            /// <summary>
            /// Null is left out on writing, which is how an end without an io is stored. The format
            /// 2 builder leaves it null on scenario input and output ends.
            /// </summary>
            [JsonProperty("io", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public string Io { get; set; }

            [JsonExtensionData]
            public IDictionary<string, object> AdditionalProperties { get; set; } = new Dictionary<string, object>();
        }

        /// <summary>
        /// Same shape as Source, for the receiving end of the connection.
        /// </summary>
        public class Target
        {
            [JsonProperty("type", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public string Type { get; set; }

            [JsonProperty("name", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public string Name { get; set; }

            [JsonProperty("io", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public string Io { get; set; }

            [JsonExtensionData]
            public IDictionary<string, object> AdditionalProperties { get; set; } = new Dictionary<string, object>();
        }

        /// <summary>
        /// Name and media type of one scenario input. Scenario_outputs below has the same shape.
        /// </summary>
        public class Scenario_inputs
        {
            [JsonProperty("name", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public string Name { get; set; }

            [JsonProperty("media_type", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public string Media_type { get; set; }

            [JsonExtensionData]
            public IDictionary<string, object> AdditionalProperties { get; set; } = new Dictionary<string, object>();
        }

        public class Scenario_outputs
        {
            [JsonProperty("name", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public string Name { get; set; }

            [JsonProperty("media_type", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public string Media_type { get; set; }

            [JsonExtensionData]
            public IDictionary<string, object> AdditionalProperties { get; set; } = new Dictionary<string, object>();
        }

        /// <summary>
        /// A component in the scenario. Its parameter values are not held here directly but in
        /// Parameter_sets, one entry per parameter set.
        /// </summary>
        public class Component_instances
        {
            [JsonProperty("id", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public string Id { get; set; }

            [JsonProperty("name", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public string Name { get; set; }

            [JsonProperty("component", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public string Component { get; set; }

            [JsonProperty("parameter_sets", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public ICollection<Parameter_set> Parameter_sets { get; set; }

            [JsonExtensionData]
            public IDictionary<string, object> AdditionalProperties { get; set; } = new Dictionary<string, object>();
        }

        /// <summary>
        /// This component's values for the parameter set with the given id: its own parameters,
        /// plus those of its internal and sub component instances.
        /// </summary>
        public class Parameter_set
        {
            [JsonProperty("id", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public string Id { get; set; }

            [JsonProperty("parameters", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public ICollection<Parameter> Parameters { get; set; }

            [JsonProperty("internal_component_instances", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public ICollection<Internal_component_instances> Internal_component_instances { get; set; }

            [JsonProperty("sub_component_instances", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public ICollection<Sub_component_instances> Sub_component_instances { get; set; }

            [JsonExtensionData]
            public IDictionary<string, object> AdditionalProperties { get; set; } = new Dictionary<string, object>();
        }

        /// <summary>
        /// One parameter, given either by its plain value, by a value_ex reference, or by both,
        /// with optional setting tools and flags.
        /// </summary>
        public class Parameter
        {
            [JsonProperty("key", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public string Key { get; set; }

            [JsonProperty("value", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public string Value { get; set; }

            /// <summary>
            /// Structured value made of uid references instead of a plain string.
            /// </summary>
            [JsonProperty("value_ex", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public Value_ex Value_ex { get; set; }

            [JsonProperty("setting_tools", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public ICollection<Setting_tools> Setting_tools { get; set; }

            /// <summary>
            /// The three flags are nullable, so a flag missing from the document stays missing on
            /// writing instead of turning into false.
            /// </summary>
            [JsonProperty("is_mandatory", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public bool? Is_mandatory { get; set; }

            [JsonProperty("is_editable", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public bool? Is_editable { get; set; }

            [JsonProperty("is_visible", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public bool? Is_visible { get; set; }

            [JsonExtensionData]
            public IDictionary<string, object> AdditionalProperties { get; set; } = new Dictionary<string, object>();
        }

        /// <summary>
        /// Has no typed fields. Every key of a setting tool is kept only in AdditionalProperties,
        /// so the entry passes through reading and writing unchanged and uninterpreted.
        /// </summary>
        public class Setting_tools
        {
            [JsonExtensionData]
            public IDictionary<string, object> AdditionalProperties { get; set; } = new Dictionary<string, object>();
        }

        /// <summary>
        /// ValueExResolver takes such a type together with one uid pair. For type folder it gives
        /// the extraction folder itself, otherwise the extracted file's path inside it, and it
        /// accepts only the uid_type internal_files.
        /// </summary>
        public class Value_ex
        {
            [JsonProperty("type", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public string Type { get; set; }

            [JsonProperty("values", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public ICollection<Values> Values { get; set; }

            [JsonExtensionData]
            public IDictionary<string, object> AdditionalProperties { get; set; } = new Dictionary<string, object>();
        }

        /// <summary>
        /// One uid reference inside a value_ex, using the same pair of keys as Display_name.
        /// </summary>
        public class Values
        {
            [JsonProperty("uid_ref", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public string Uid_ref { get; set; }

            [JsonProperty("uid_type", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public string Uid_type { get; set; }

            [JsonExtensionData]
            public IDictionary<string, object> AdditionalProperties { get; set; } = new Dictionary<string, object>();
        }

        /// <summary>
        /// A component nested inside another within one parameter set, with its own parameters.
        /// </summary>
        public class Internal_component_instances
        {
            [JsonProperty("name", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public string Name { get; set; }

            [JsonProperty("component", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public string Component { get; set; }

            [JsonProperty("parameters", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public ICollection<Parameter> Parameters { get; set; }

            [JsonExtensionData]
            public IDictionary<string, object> AdditionalProperties { get; set; } = new Dictionary<string, object>();
        }

        /// <summary>
        /// A sub process of the component for one parameter set, with its name, sub process and
        /// parameters.
        /// </summary>
        public class Sub_component_instances
        {
            [JsonProperty("name", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public string Name { get; set; }

            [JsonProperty("sub_process", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public string Sub_process { get; set; }

            [JsonProperty("parameters", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public ICollection<Parameter> Parameters { get; set; }

            [JsonExtensionData]
            public IDictionary<string, object> AdditionalProperties { get; set; } = new Dictionary<string, object>();
        }
    }
}
