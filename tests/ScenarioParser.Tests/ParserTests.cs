/*
 * Exercises the scenario Parser on .esa packages and Ruby scripts built by TestData. It covers
 * display info and media types read from an .esa, the parameter sets it offers, the component info
 * built from either format, extraction of named archive entries, and the error codes returned for
 * broken inputs. A Ruby script and the scenario.json that ConvertToEsa makes from it are compared
 * to show that both give the same component graph and parameters. The last test checks how
 * config['inputfileN'] reads become named scenario inputs.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace ScenarioParser.Tests
{
    public class ParserTests
    {
        [Fact]
        public void GetDisplayInfoAndGetInOutMediaTypesReadTheEsa()
        {
            var esa = TestData.EsaOf(TestData.NewDir(), "scenario_v3.json");

            // The display name follows the culture: ja-JP gives the Japanese name and en gives the
            // English one, both from the same .esa.
            Assert.True(Parser.GetDisplayInfo(esa, "ja-JP", out string displayName, out List<string> inputMediaTypes));
            Assert.Equal("変換シナリオ", displayName);
            Assert.Equal(new[] { "cad/step" }, inputMediaTypes);
            Assert.True(Parser.GetDisplayInfo(esa, "en", out displayName, out _));
            Assert.Equal("Conversion", displayName);

            Assert.True(Parser.GetInOutMediaTypes(esa, out inputMediaTypes, out List<string> outputMediaTypes));
            Assert.Equal(new[] { "cad/step" }, inputMediaTypes);
            Assert.Equal(new[] { "text/report" }, outputMediaTypes);
        }

        [Fact]
        public void GetScenarioParameterSetListGivesTheSetsOfAnEsaAndNoneForARubyScript()
        {
            var dir = TestData.NewDir();

            // The sets are listed in Set1, Set2 order, with their display names resolved in the ja
            // culture.
            Assert.True(Parser.GetScenarioParameterSetList(TestData.EsaOf(dir, "scenario_v3.json"), "ja", out List<ScenarioParameterSet> sets));
            Assert.Equal(new[] { TestData.Set1, TestData.Set2 }, sets.Select(set => set.Id));
            Assert.Equal(new[] { "標準", "精密" }, sets.Select(set => set.DisplayName));

            // A set without a display name is listed with an empty one.
            var unnamed = File.ReadAllText(TestData.Path("scenario_v3.json")).Replace(", \"display_name\": { \"uid_ref\": \"" + TestData.Set2 + "_display_name\", \"uid_type\": \"i18n\" }", "");
            // The Replace removes only Set2's display_name member from the JSON, so only the
            // second listed name becomes empty.
            Assert.True(Parser.GetScenarioParameterSetList(TestData.Esa(dir, unnamed), "ja", out sets));
            Assert.Equal(new[] { "標準", "" }, sets.Select(set => set.DisplayName));

            // A Ruby script has no parameter sets, yet the call still succeeds, with an empty
            // list.
            Assert.True(Parser.GetScenarioParameterSetList(TestData.Ruby(dir, TestData.RubyText), "en", out sets));
            Assert.Empty(sets);
        }

        [Fact]
        public void GetScenarioComponentInfoOfAnEsaGivesItsComponentsAndExtractsTheirFiles()
        {
            var dir = TestData.NewDir();
            // With the third argument true, the rule file ends up under dir, as the last assertion
            // checks; the Ruby comparison test below passes false.
            var parser = new Parser(TestData.Components());

            Assert.True(parser.GetScenarioComponentInfo(TestData.EsaOf(dir, "scenario_v3.json"), dir, true, out List<IScenarioComponentInfo> infos));
            Assert.Equal(new[] { "A", "B" }, infos.Select(info => info.Name));
            var a = infos[0];
            var b = infos[1];
            // A feeds B, so A has no predecessor, B lists A, and B reads A's result through its
            // input key model.
            Assert.Empty(a.PrevNames);
            Assert.Equal(new[] { "B" }, a.NextNames);
            Assert.Equal(new[] { "A" }, b.PrevNames);
            Assert.Equal(new[] { "model" }, b.PrevNameToInputKeys["A"]);
            // A's input key named input maps to scenario input index 0.
            Assert.Equal(0, a.ScenarioInputKeysToIndex["input"]);
            Assert.Equal("output", a.OutputKey);
            // Of the two components, only B, the last one, is marked as needing output.
            Assert.False(a.NeedToOutput);
            Assert.True(b.NeedToOutput);
            Assert.Equal("0.01", a.Parameters["tolerance"]);
            // With no set id given, A's parameters hold the $MESH_size entry and the environment
            // variable alongside the ordinary tolerance.
            Assert.Equal("5", a.Parameters["$MESH_size"]);
            Assert.Equal("trial", a.EnvironmentVariables["LICENSE_MODE"]);
            Assert.Equal("Heal", a.ISubProcesses.Single().SubProcess);
            Assert.Equal("0.5", a.ISubProcesses.Single().Parameters["gap"]);
            // B's rules parameter holds the folder dir/Brules, and InternalFiles maps that folder
            // name to the archive path ext/rules/rule.txt, which is extracted into it.
            Assert.Equal(Path.Combine(dir, "Brules"), b.Parameters["rules"]);
            Assert.Equal(new[] { Path.Combine("ext/rules", "rule.txt") }, b.InternalFiles["Brules"]);
            Assert.True(File.Exists(Path.Combine(dir, "Brules", "rule.txt")));
        }

        [Fact]
        public void GetScenarioComponentInfoOfARubyScriptAgreesWithTheEsaItConvertsTo()
        {
            var dir = TestData.NewDir();
            var parser = new Parser(TestData.Components());
            var ruby = TestData.Ruby(dir, TestData.RubyText);
            // ConvertToEsa returns 0 on success and hands back the scenario JSON, which is then
            // packed into its own .esa for the comparison.
            Assert.Equal(0, parser.ConvertToEsa(ruby, out string json));
            var esa = TestData.Esa(dir, json);

            Assert.True(parser.GetScenarioComponentInfo(ruby, dir, false, out List<IScenarioComponentInfo> fromRuby));
            Assert.True(parser.GetScenarioComponentInfo(esa, dir, false, out List<IScenarioComponentInfo> fromEsa));
            // The names component0 and component1 match the variable names the script uses, and
            // the .esa built from it must agree on names, links, parameters and input indexes.
            Assert.Equal(new[] { "component0", "component1" }, fromRuby.Select(info => info.Name));
            Assert.Equal(fromRuby.Select(info => info.Name), fromEsa.Select(info => info.Name));
            Assert.Equal(fromRuby.Select(info => info.PrevNames), fromEsa.Select(info => info.PrevNames));
            Assert.Equal(fromRuby.Select(info => info.NextNames), fromEsa.Select(info => info.NextNames));
            Assert.Equal(fromRuby.Select(info => info.Parameters), fromEsa.Select(info => info.Parameters));
            Assert.Equal(fromRuby.Select(info => info.ScenarioInputKeysToIndex), fromEsa.Select(info => info.ScenarioInputKeysToIndex));
            // The sub-process parameter is checked on the .esa side only.
            Assert.Equal("0.5", fromEsa[0].ISubProcesses.Single().Parameters["gap"]);
        }

        [Fact]
        public void UnzipExtractsTheNamedEntries()
        {
            var dir = TestData.NewDir();
            var esa = TestData.EsaOf(dir, "scenario_v3.json");
            var target = Path.Combine(dir, "out");

            // The backslash form ext\\rules\\rule.txt still matches the entry stored as
            // ext/rules/rule.txt. Each entry is written into target under its file name alone.
            Assert.True(Parser.Unzip(esa, new[] { "scenario.json", "ext\\rules\\rule.txt" }, target));
            Assert.Equal("no gaps", File.ReadAllText(Path.Combine(target, "rule.txt")));
            Assert.True(File.Exists(Path.Combine(target, "scenario.json")));
            // A name that is not in the archive makes Unzip return false.
            Assert.False(Parser.Unzip(esa, new[] { "ext/missing.txt" }, target));
        }

        [Fact]
        public void EsaErrorsGiveTheirCodes()
        {
            var dir = TestData.NewDir();
            var components = TestData.Components();
            List<ComponentInstance> instances;

            // An .esa without scenario.json gives FileDoesNotExists, and a null components parser
            // gives DefinitionDoesNotExists.
            Assert.Equal(Error.ErrorType.FileDoesNotExists, new EsaScenarioParser(TestData.Esa(dir, null)).ConvertToComponentInstance(dir, null, components, out instances));
            var esa = TestData.EsaOf(dir, "scenario_v3.json");
            Assert.Equal(Error.ErrorType.DefinitionDoesNotExists, new EsaScenarioParser(esa).ConvertToComponentInstance(dir, null, null, out instances));

            // Renaming the component mesher to unknown makes a definition lookup fail when no set
            // is chosen.
            var unknownInternal = TestData.Esa(TestData.NewDir(), File.ReadAllText(TestData.Path("scenario_v3.json")).Replace("\"mesher\"", "\"unknown\""));
            Assert.Equal(Error.ErrorType.DefinitionDoesNotExists, new EsaScenarioParser(unknownInternal).ConvertToComponentInstance(dir, null, components, out instances));
            // Only the chosen set's internal components are checked.
            Assert.Equal(Error.ErrorType.Success, new EsaScenarioParser(unknownInternal).ConvertToComponentInstance(dir, TestData.Set2, components, out instances));
            // ConvertToRuby, given no set id, fails on this package too, matching the null-set
            // case above.
            Assert.False(new Parser(components).ConvertToRuby(unknownInternal, dir, false, out string ruby));
        }

        [Fact]
        public void RubyErrorsGiveTheirCodes()
        {
            var parser = new Parser(TestData.Components());
            string json;

            // Each broken input maps to its own code: swapping component0.execute for a puts gives
            // SyntaxError, an unknown component name gives DefinitionDoesNotExists, a missing file
            // gives FileDoesNotExists, and a null path gives InvalidArgument.
            Assert.Equal((int)Error.ErrorType.SyntaxError, parser.ConvertToEsa(TestData.Ruby(TestData.NewDir(), TestData.RubyText.Replace("component0.execute", "puts 'hello'")), out json));
            Assert.Equal((int)Error.ErrorType.DefinitionDoesNotExists, parser.ConvertToEsa(TestData.Ruby(TestData.NewDir(), TestData.RubyText.Replace("'checker'", "'unknown'")), out json));
            Assert.Equal((int)Error.ErrorType.FileDoesNotExists, parser.ConvertToEsa(Path.Combine(TestData.NewDir(), "missing.rb"), out json));
            Assert.Equal((int)Error.ErrorType.InvalidArgument, parser.ConvertToEsa(null, out json));
            // The last failing call leaves json null.
            Assert.Null(json);
        }

        [Fact]
        public void ConfigInputsBecomeScenarioInputsInTheOrderTheScriptReadsThem()
        {
            var parser = new Parser(TestData.Components());
            // When the single config read is renamed to inputfile, the scenario gets one input,
            // ScenarioInput-1, connected to component0's input key.
            var lone = TestData.RubyText.Replace("config['inputfile1']", "config['inputfile']");
            Assert.Equal(0, parser.ConvertToEsa(TestData.Ruby(TestData.NewDir(), lone), out string json));
            var scenario = JObject.Parse(json)["scenarios"][0];
            Assert.Equal(new[] { "ScenarioInput-1" }, scenario["scenario_inputs"].Select(input => (string)input["name"]));
            Assert.Contains(scenario["connections"], conn => (string)conn["source"]["name"] == "ScenarioInput-1" && (string)conn["target"]["io"] == "input");

            // component0 now reads inputfile2, and component1 reads inputfile1 into a new key,
            // extra. The inputs are listed in reading order, ScenarioInput-2 then ScenarioInput-1,
            // so the number comes from the config key and not from the position, and their media
            // types are cad/step then cad/iges.
            var two = TestData.RubyText
                .Replace("component0['input'] = config['inputfile1']", "component0['input'] = config['inputfile2']")
                .Replace("component1['level']", "component1['extra'] = config['inputfile1']\ncomponent1['level']");
            Assert.Equal(0, parser.ConvertToEsa(TestData.Ruby(TestData.NewDir(), two), out json));
            scenario = JObject.Parse(json)["scenarios"][0];
            Assert.Equal(new[] { "ScenarioInput-2", "ScenarioInput-1" }, scenario["scenario_inputs"].Select(input => (string)input["name"]));
            Assert.Equal(new[] { "cad/step", "cad/iges" }, scenario["scenario_inputs"].Select(input => (string)input["media_type"]));
        }
    }
}
