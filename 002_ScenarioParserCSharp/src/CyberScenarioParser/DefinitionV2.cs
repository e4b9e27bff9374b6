using System.Collections.Generic;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace ScenarioParser
{
    internal class DefinitionV2
    {
        [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.1.24.0 (Newtonsoft.Json v9.0.0.0)")]
        public class Scenario_definition
        {
            [JsonProperty("format_version", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public double Format_version { get; set; } = 2;

            [JsonProperty("scenarios", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public System.Collections.Generic.ICollection<Scenarios> Scenarios { get; set; }

            [JsonProperty("internal_files", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public System.Collections.Generic.ICollection<Internal_files> Internal_files { get; set; }

            [JsonProperty("i18n", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public I18n I18n { get; set; }


            [JsonExtensionData]
            public System.Collections.Generic.IDictionary<string, object> AdditionalProperties { get; set; } = new System.Collections.Generic.Dictionary<string, object>();
        }

        [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.1.24.0 (Newtonsoft.Json v9.0.0.0)")]
        public class Internal_files
        {
            [JsonProperty("location", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public string Location { get; set; }

            [JsonProperty("uid", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public string Uid { get; set; }

            [JsonProperty("name", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public string Name { get; set; }


            [JsonExtensionData]
            public System.Collections.Generic.IDictionary<string, object> AdditionalProperties { get; set; } = new System.Collections.Generic.Dictionary<string, object>();
        }

        [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.1.24.0 (Newtonsoft.Json v9.0.0.0)")]
        public class I18n
        {
            [JsonProperty("ja", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public System.Collections.Generic.IDictionary<string, object> Ja { get; set; }

            [JsonProperty("en", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public System.Collections.Generic.IDictionary<string, object> En { get; set; }


            [JsonExtensionData]
            public System.Collections.Generic.IDictionary<string, object> AdditionalProperties { get; set; } = new System.Collections.Generic.Dictionary<string, object>();
        }

        [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.1.24.0 (Newtonsoft.Json v9.0.0.0)")]
        public class Display_name
        {
            [JsonProperty("uid_ref", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public string Uid_ref { get; set; }

            [JsonProperty("uid_type", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public string Uid_type { get; set; } = "i18n";


            [JsonExtensionData]
            public System.Collections.Generic.IDictionary<string, object> AdditionalProperties { get; set; } = new System.Collections.Generic.Dictionary<string, object>();
        }

        [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.1.24.0 (Newtonsoft.Json v9.0.0.0)")]
        public class Scenarios
        {
            [JsonProperty("connections", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public System.Collections.Generic.ICollection<Connections> Connections { get; set; }

            [JsonProperty("scenario_inputs", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public System.Collections.Generic.ICollection<Scenario_inputs> Scenario_inputs { get; set; }

            [JsonProperty("scenario_outputs", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public System.Collections.Generic.ICollection<Scenario_outputs> Scenario_outputs { get; set; }

            [JsonProperty("component_instances", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public System.Collections.Generic.ICollection<Component_instances> Component_instances { get; set; }

            [JsonProperty("display_name", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public Display_name Display_name { get; set; }

            [JsonProperty("nodes", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public System.Collections.Generic.ICollection<Nodes> Nodes { get; set; }


            [JsonExtensionData]
            public System.Collections.Generic.IDictionary<string, object> AdditionalProperties { get; set; } = new System.Collections.Generic.Dictionary<string, object>();
        }

        [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.1.24.0 (Newtonsoft.Json v9.0.0.0)")]
        public class Connections
        {
            [JsonProperty("source", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public Source Source { get; set; }

            [JsonProperty("target", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public Target Target { get; set; }


            [JsonExtensionData]
            public System.Collections.Generic.IDictionary<string, object> AdditionalProperties { get; set; } = new System.Collections.Generic.Dictionary<string, object>();
        }

        [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.1.24.0 (Newtonsoft.Json v9.0.0.0)")]
        public class Scenario_inputs
        {
            [JsonProperty("name", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public string Name { get; set; }

            [JsonProperty("media_type", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public string Media_type { get; set; }


            [JsonExtensionData]
            public System.Collections.Generic.IDictionary<string, object> AdditionalProperties { get; set; } = new System.Collections.Generic.Dictionary<string, object>();
        }

        [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.1.24.0 (Newtonsoft.Json v9.0.0.0)")]
        public class Scenario_outputs
        {
            [JsonProperty("name", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public string Name { get; set; }

            [JsonProperty("media_type", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public string Media_type { get; set; }


            [JsonExtensionData]
            public System.Collections.Generic.IDictionary<string, object> AdditionalProperties { get; set; } = new System.Collections.Generic.Dictionary<string, object>();
        }

        [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.1.24.0 (Newtonsoft.Json v9.0.0.0)")]
        public class Component_instances
        {
            [JsonProperty("name", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public string Name { get; set; }

            [JsonProperty("display_name", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public Display_name Display_name { get; set; }

            [JsonProperty("component", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public string Component { get; set; }

            [JsonProperty("parameters", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public System.Collections.Generic.ICollection<Parameter> Parameters { get; set; }

            [JsonProperty("parameter_sets", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public System.Collections.Generic.ICollection<Parameter_set> Parameter_sets { get; set; }

            [JsonProperty("sub_component_instances", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public System.Collections.Generic.ICollection<Sub_component_instances> Sub_component_instances { get; set; }

            [JsonProperty("internal_component_instances", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public System.Collections.Generic.ICollection<Internal_component_instances> Internal_component_instances { get; set; }

            [JsonProperty("id", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public string Id { get; set; }


            [JsonExtensionData]
            public System.Collections.Generic.IDictionary<string, object> AdditionalProperties { get; set; } = new System.Collections.Generic.Dictionary<string, object>();
        }

        [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.1.24.0 (Newtonsoft.Json v9.0.0.0)")]
        public class Nodes
        {
            [JsonProperty("ref_type", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public string Ref_type { get; set; }

            [JsonProperty("ref_id", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public string Ref_id { get; set; }

            [JsonProperty("x", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public double X { get; set; }

            [JsonProperty("y", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public double Y { get; set; }


            [JsonExtensionData]
            public System.Collections.Generic.IDictionary<string, object> AdditionalProperties { get; set; } = new System.Collections.Generic.Dictionary<string, object>();
        }

        [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.1.24.0 (Newtonsoft.Json v9.0.0.0)")]
        public class Source
        {
            [JsonProperty("type", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public string Type { get; set; }

            [JsonProperty("name", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public string Name { get; set; }

            [JsonProperty("io", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
            public string Io { get; set; }


            [JsonExtensionData]
            public System.Collections.Generic.IDictionary<string, object> AdditionalProperties { get; set; } = new System.Collections.Generic.Dictionary<string, object>();
        }

        [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.1.24.0 (Newtonsoft.Json v9.0.0.0)")]
        public class Target
        {
            [JsonProperty("type", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public string Type { get; set; }

            [JsonProperty("name", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public string Name { get; set; }

            [JsonProperty("io", Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
            public string Io { get; set; }


            [JsonExtensionData]
            public System.Collections.Generic.IDictionary<string, object> AdditionalProperties { get; set; } = new System.Collections.Generic.Dictionary<string, object>();
        }

        [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.1.24.0 (Newtonsoft.Json v9.0.0.0)")]
        public class Parameter
        {
            [JsonProperty("key", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public string Key { get; set; }

            [JsonProperty("value", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public string Value { get; set; }

            [JsonProperty("value_ex", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public Value_ex Value_ex { get; set; }

            [JsonProperty("is_mandatory", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public bool Is_mandatory { get; set; }

            [JsonProperty("is_editable", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public bool Is_editable { get; set; }

            [JsonProperty("is_visible", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public bool Is_visible { get; set; }


            [JsonExtensionData]
            public System.Collections.Generic.IDictionary<string, object> AdditionalProperties { get; set; } = new System.Collections.Generic.Dictionary<string, object>();
        }

        [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.1.24.0 (Newtonsoft.Json v9.0.0.0)")]
        public class Value_ex
        {
            [JsonProperty("type", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public string Type { get; set; }

            [JsonProperty("values", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public System.Collections.Generic.ICollection<Values> Values { get; set; }


            [JsonExtensionData]
            public System.Collections.Generic.IDictionary<string, object> AdditionalProperties { get; set; } = new System.Collections.Generic.Dictionary<string, object>();
        }

        [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.1.24.0 (Newtonsoft.Json v9.0.0.0)")]
        public class Values
        {
            [JsonProperty("uid_ref", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public string Uid_ref { get; set; }

            [JsonProperty("uid_type", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public string Uid_type { get; set; }


            [JsonExtensionData]
            public System.Collections.Generic.IDictionary<string, object> AdditionalProperties { get; set; } = new System.Collections.Generic.Dictionary<string, object>();
        }

        [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.1.24.0 (Newtonsoft.Json v9.0.0.0)")]
        public class Parameter_set
        {
            [JsonExtensionData]
            public System.Collections.Generic.IDictionary<string, object> AdditionalProperties { get; set; } = new System.Collections.Generic.Dictionary<string, object>();
        }

        [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.1.24.0 (Newtonsoft.Json v9.0.0.0)")]
        public class Sub_component_instances
        {
            [JsonProperty("name", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public string Name { get; set; }

            [JsonProperty("sub_process", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public string Sub_process { get; set; }

            [JsonProperty("parameters", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public System.Collections.Generic.ICollection<Parameter> Parameters { get; set; }


            [JsonExtensionData]
            public System.Collections.Generic.IDictionary<string, object> AdditionalProperties { get; set; } = new System.Collections.Generic.Dictionary<string, object>();
        }

        [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.1.24.0 (Newtonsoft.Json v9.0.0.0)")]
        public class Internal_component_instances
        {
            [JsonProperty("parameters", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public System.Collections.Generic.ICollection<Parameter> Parameters { get; set; }

            [JsonProperty("name", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public string Name { get; set; }

            [JsonProperty("component", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
            public string Component { get; set; }


            [JsonExtensionData]
            public System.Collections.Generic.IDictionary<string, object> AdditionalProperties { get; set; } = new System.Collections.Generic.Dictionary<string, object>();
        }
    }
}
