using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace ScenarioParser.Tests
{
    // The UUID version is the editor's static setting: these tests run one after another in this class.
    public class EsaScenarioEditorTests
    {
        [Fact]
        public void EditsAreWrittenToAnEsaThatConvertsWithThem()
        {
            var dir = TestData.NewDir();
            var added = new[] { Path.Combine(dir, "a.rule"), Path.Combine(dir, "b.rule") };
            File.WriteAllText(added[0], "rule a");
            File.WriteAllText(added[1], "rule b");
            var output = Path.Combine(dir, "edited.esa");
            string copiedSetId;

            using (var editor = new EsaScenarioEditor(TestData.EsaOf(dir, "scenario_v3.json")))
            {
                // 0 is the success code for every editor call.
                Assert.Equal(0, editor.UpdateScenarioDisplayName("en", "Renamed"));
                Assert.Equal(0, editor.UpdateScenarioParameterSetName(TestData.Set2, "ja-JP", "高精度"));
                Assert.Equal(0, editor.CopyScenarioParameterSet(TestData.Set1, out copiedSetId));
                // Edits go to the copy, so Set1 can be checked below with its original values.
                Assert.Equal(0, editor.UpdateComponentInstanceParameterValue(copiedSetId, "A", "tolerance", "0.1"));
                // Folder files end up under the instance name plus the key, that is "Brules".
                Assert.Equal(0, editor.UpdateComponentInstanceParameterValueEx(copiedSetId, "B", "rules", "folder", added));
                Assert.Equal(0, editor.OutputEsa(output));
            }

            using (var editor = new EsaScenarioEditor(output))
            {
                Assert.Equal(0, editor.GetScenarioDisplayName("en", out string displayName));
                Assert.Equal("Renamed", displayName);
                Assert.Equal(0, editor.GetScenarioDisplayName("ja", out displayName));
                Assert.Equal("変換シナリオ", displayName);
                Assert.Equal(0, editor.GetScenarioParameterSetList("ja", out IList<ScenarioParameterSet> sets));
                // The copied set is appended after the existing ones.
                Assert.Equal(new[] { TestData.Set1, TestData.Set2, copiedSetId }, sets.Select(set => set.Id));
                // The copy's name is the source's Japanese name plus "_Copy".
                Assert.Equal(new[] { "標準", "高精度", "標準_Copy" }, sets.Select(set => set.DisplayName));
            }

            // Fields the code doesn't read are written back.
            Assert.True(Parser.Unzip(output, new[] { "scenario.json" }, Path.Combine(dir, "written")));
            Assert.Contains("\"author\":\"kept as it is\"", File.ReadAllText(Path.Combine(dir, "written", "scenario.json")));

            var files = Path.Combine(dir, "files");
            var parser = new Parser(TestData.Components());
            Assert.True(parser.ConvertToRuby(output, files, false, copiedSetId, out string ruby));
            Assert.Contains("component0['tolerance'] = '0.1'\n", ruby);
            Assert.Contains("component0['$MESH_size'] = '5'\n", ruby);
            Assert.Contains("component1['rules'] = '" + Path.Combine(files, "Brules") + "'\n", ruby);
            Assert.Equal("rule a", File.ReadAllText(Path.Combine(files, "Brules", "a.rule")));
            Assert.Equal("rule b", File.ReadAllText(Path.Combine(files, "Brules", "b.rule")));

            // The other sets keep their values.
            Assert.True(parser.ConvertToRuby(output, Path.Combine(dir, "files1"), false, TestData.Set1, out ruby));
            Assert.Contains("component0['tolerance'] = '0.01'\n", ruby);

            // A set whose name one language lacks is copied too.
            var unnamedInEnglish = File.ReadAllText(TestData.Path("scenario_v3.json")).Replace(", \"" + TestData.Set2 + "_display_name\": \"Fine\"", "");
            using (var editor = new EsaScenarioEditor(TestData.Esa(dir, unnamedInEnglish)))
            {
                Assert.Equal(0, editor.CopyScenarioParameterSet(TestData.Set2, out copiedSetId));
                Assert.Equal(0, editor.GetScenarioParameterSetList("ja", out IList<ScenarioParameterSet> sets));
                Assert.Equal("精密_Copy", sets.Last().DisplayName);
            }
        }

        [Fact]
        public void UpdatesThatTheScenarioRefusesGiveTheirCodes()
        {
            var dir = TestData.NewDir();
            using (var editor = new EsaScenarioEditor(TestData.EsaOf(dir, "scenario_v3.json")))
            {
                // 100 covers every refused update: an unknown locale, a non-editable parameter, a
                // parameter driven by value_ex, and an unknown set.
                Assert.Equal(100, editor.UpdateScenarioDisplayName("fr", "Nom"));
                Assert.Equal(100, editor.UpdateComponentInstanceParameterValue(TestData.Set1, "A", "locked", "no"));
                Assert.Equal(100, editor.UpdateComponentInstanceParameterValue(TestData.Set1, "B", "rules", "x"));
                Assert.Equal(100, editor.UpdateComponentInstanceParameterValue("unknown-set", "A", "tolerance", "1"));
                Assert.Equal(400, editor.UpdateComponentInstanceParameterValueEx(TestData.Set1, "B", "rules", "file", new[] { TestData.ComponentsJson }));
            }

            using (var editor = new EsaScenarioEditor(TestData.EsaOf(dir, "scenario_v2.json")))
            {
                Assert.Equal(0, editor.GetScenarioDisplayName("en", out string displayName));
                Assert.Equal("Conversion", displayName);
                // A version 2.0 scenario can be read but refuses every update.
                Assert.Equal(100, editor.UpdateScenarioDisplayName("en", "Renamed"));
                Assert.Equal(100, editor.UpdateComponentInstanceParameterValue(null, "A", "tolerance", "1"));
            }

            using (var editor = new EsaScenarioEditor(Path.Combine(dir, "missing.esa")))
            {
                // A missing file gives one code for reads and another for updates.
                Assert.Equal(200, editor.GetScenarioDisplayName("en", out _));
                Assert.Equal(300, editor.UpdateScenarioDisplayName("en", "Renamed"));
            }
        }

        [Fact]
        public void Version5GivesTheSameNewIdsForTheSameFileAndVersion4NewOnes()
        {
            var esa = TestData.EsaOf(TestData.NewDir(), "scenario_v3.json");
            // Each call opens the same unedited file, so Version5 hashes the same set ids.
            string CopiedSetId(UuidVersion version)
            {
                using (var editor = new EsaScenarioEditor(esa, version))
                {
                    Assert.Equal(0, editor.CopyScenarioParameterSet(TestData.Set1, out string id));
                    return id;
                }
            }

            var version5 = CopiedSetId(UuidVersion.Version5);
            Assert.Equal(version5, CopiedSetId(UuidVersion.Version5));
            // Index 14 is the version digit in the 8-4-4-4-12 form.
            Assert.Equal('5', version5[14]);
            Assert.NotEqual(CopiedSetId(UuidVersion.Version4), CopiedSetId(UuidVersion.Version4));
            Assert.Equal('4', CopiedSetId(UuidVersion.Version4)[14]);
        }
    }
}
