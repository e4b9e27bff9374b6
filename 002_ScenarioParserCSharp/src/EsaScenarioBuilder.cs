/*
 * Builds a format 2 scenario.json string from parsed canvas component instances. ToScenario maps
 * each instance to a component instance and each of its inputs to a connection. Inputs read from
 * config also become scenario inputs, and instances marked for output get numbered scenario
 * outputs. The components parser supplies the media types. The scenario name is stored once as an
 * i18n text, and the display name refers to it by key.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace ScenarioParser
{
	/// <summary>
	/// Ruby から解析したコンポーネントインスタンスを ESA の scenario.json (フォーマット 2) にする
	/// </summary>
	internal static class EsaScenarioBuilder
	{
		private const string ScenarioOutputPrefix = "ScenarioOutput-";

		public static string ToScenario(string scenarioName, ComponentsParser.Parser componentParser, List<CanvasComponentInstance> canvasComponentInstances)
		{
			var scenario = new DefinitionV2.Scenarios
			{
				Display_name = new DefinitionV2.Display_name { Uid_ref = DefinitionV3EditExtentions.ScenarioDisplayNameKey, Uid_type = DefinitionV3EditExtentions.I18nUidType },
				Component_instances = canvasComponentInstances.Select(ToComponentInstance).ToList(),
				Scenario_inputs = new List<DefinitionV2.Scenario_inputs>(),
				Scenario_outputs = new List<DefinitionV2.Scenario_outputs>(),
				Connections = new List<DefinitionV2.Connections>(),
			};

			// config['inputfileN'] は脚本インプット ScenarioInput-N (単独の config['inputfile'] は 1)、Ruby で最初に読まれた順
			var scenarioInputs = canvasComponentInstances
				.SelectMany(compInst => compInst.InputInfos.Where(input => input.FromScenarioInput).Select(input => new { Index = compInst.ScenarioInputKeysToIndex[input.Key], Name = ToScenarioInputName(input.ValueKey), compInst.Component }))
				.OrderBy(input => input.Index).GroupBy(input => input.Name).Select(group => group.First());
			// Every config input is sorted by its index in its own instance's
			// ScenarioInputKeysToIndex, which must contain the input's key. Grouping by name then
			// keeps only the lowest-index use of each scenario input, and that use's component
			// gives the media type. Example: uses at index 2 and 1 that map to the same name
			// become one input, typed by the index-1 component.
			foreach (var input in scenarioInputs)
			{
				componentParser.GetInputMediaType(input.Component, out string mediaType);
				scenario.Scenario_inputs.Add(new DefinitionV2.Scenario_inputs { Name = input.Name, Media_type = mediaType });
			}

			foreach (var compInst in canvasComponentInstances)
			{
				foreach (var input in compInst.InputInfos)
				{
					// Connections follow instance order, then input order. A config input links
					// from its scenario input with no io. Any other input links from the
					// SourceName instance's output ValueKey to this instance's input Key.
					scenario.Connections.Add(input.FromScenarioInput
						? ToConnection("scenario_input", ToScenarioInputName(input.ValueKey), null, "component_instance", compInst.Name, input.Key)
						: ToConnection("component_instance", input.SourceName, input.ValueKey, "component_instance", compInst.Name, input.Key));
				}
			}

			foreach (var compInst in canvasComponentInstances.Where(compInst => compInst.NeedToOutput))
			{
				// Numbering uses the count added so far. The third instance marked for output is
				// named ScenarioOutput-3, whatever its position among all instances.
				var outputName = ScenarioOutputPrefix + (scenario.Scenario_outputs.Count + 1);
				componentParser.GetOutputMediaType(compInst.Component, out string mediaType);
				scenario.Scenario_outputs.Add(new DefinitionV2.Scenario_outputs { Name = outputName, Media_type = mediaType });
				scenario.Connections.Add(ToConnection("component_instance", compInst.Name, compInst.OutputKey, "scenario_output", outputName, null));
			}

			// One dictionary object backs both languages, so the scenario name reads the same in
			// Japanese and English.
			var i18n = new Dictionary<string, object> { { DefinitionV3EditExtentions.ScenarioDisplayNameKey, scenarioName } };
			var definition = new DefinitionV2.Scenario_definition
			{
				Scenarios = new List<DefinitionV2.Scenarios> { scenario },
				I18n = new DefinitionV2.I18n { Ja = i18n, En = i18n },
			};
			return JsonConvert.SerializeObject(definition);
		}

		/// <summary>
		/// Takes whatever follows the prefix's length in valueKey as the input number, and an empty
		/// rest as 1. So a key equal to the prefix names input 1, and the prefix followed by 3
		/// names input 3. valueKey must be at least as long as the prefix, or Substring throws.
		/// </summary>
		private static string ToScenarioInputName(string valueKey)
		{
			var number = valueKey.Substring(ScenarioConnection.EsaWorkDirScenarioInputPrefix.Length);
			return ScenarioConnection.ScenarioInputPrefix + (number == "" ? "1" : number);
		}

		private static DefinitionV2.Connections ToConnection(string sourceType, string sourceName, string sourceIo, string targetType, string targetName, string targetIo)
		{
			return new DefinitionV2.Connections
			{
				Source = new DefinitionV2.Source { Type = sourceType, Name = sourceName, Io = sourceIo },
				Target = new DefinitionV2.Target { Type = targetType, Name = targetName, Io = targetIo },
			};
		}

		private static DefinitionV2.Component_instances ToComponentInstance(CanvasComponentInstance compInst)
		{
			// Parameters keep their dictionary order. A non-empty checker setting is appended last
			// under its own key, and a null or empty one adds nothing.
			var parameters = compInst.Parameters.Select(param => ToParameter(param.Key, param.Value)).ToList();
			if (!string.IsNullOrEmpty(compInst.CheckerSetting))
			{
				parameters.Add(ToParameter(ComponentParameter.ParameterKey.CheckerSettingText, compInst.CheckerSetting));
			}

			return new DefinitionV2.Component_instances
			{
				Id = compInst.Name,
				Name = compInst.Name,
				Component = compInst.Component,
				Parameters = parameters,
				Sub_component_instances = compInst.SubProcesses.Select(sub => new DefinitionV2.Sub_component_instances
				{
					Name = sub.Name,
					Sub_process = sub.SubProcess,
					Parameters = sub.Parameters.Select(param => ToParameter(param.Key, param.Value)).ToList(),
				}).ToList(),
			};
		}

		private static DefinitionV2.Parameter ToParameter(string key, string value)
		{
			// 既定値は DefinitionV3EditExtentions でパラメータを追加する時と同じ
			return new DefinitionV2.Parameter { Key = key, Value = value, Is_mandatory = false, Is_editable = true, Is_visible = true };
		}
	}
}
