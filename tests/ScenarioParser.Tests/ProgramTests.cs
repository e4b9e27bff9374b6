/*
 * Runs the ScenarioParserExe entry point through TestData.Run with command-line options, then
 * checks the exit codes and the files written. ConvertToRuby turns a format 3 or format 2 .esa, or
 * a Ruby script, into a Ruby script along with the internal files that script names. ConvertToEsa
 * turns a Ruby script, or an .esa, into scenario.json. The expected scripts are built from
 * ScriptStart and ExpectedScript, so every case shares the same converter-to-checker frame. The
 * exit codes seen here are 0 on success, 1 for an input that is not converted, and -1 for a
 * missing required option.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace ScenarioParser.Tests
{
    public class ProgramTests
    {
        // What every converted script here starts with: converter's output goes into checker.
        const string ScriptStart =
            "require 'canvas'\n" +
            "CANVAS::Session.open do |session|\n" +
            "config = session.parse_config(ARGV[0])\n" +
            "session.shared_workdir = config['shared_workdir']\n" +
            "component0 = session.create_component('converter')\n" +
            "component1 = session.create_component('checker')\n" +
            "component0['input'] = config['inputfile']\n";

        /// <summary>
        /// Builds the script ConvertToRuby should write. The tolerance and rules values change with
        /// the set, and withSet1Extras inserts the locked, $MESH_size, environment variable and
        /// Heal sub-process lines between tolerance and execute.
        /// </summary>
        static string ExpectedScript(string tolerance, string rules, bool withSet1Extras) =>
            ScriptStart +
            "component0['tolerance'] = '" + tolerance + "'\n" +
            (withSet1Extras
                ? "component0['locked'] = 'yes'\n" +
                  "component0['$MESH_size'] = '5'\n" +
                  "component0.set_environment_variable('LICENSE_MODE', 'trial')\n" +
                  "component0['Process'].add 'Heal', {'gap' => '0.5'}\n"
                : "") +
            "component0.execute\n" +
            "component1['model'] = component0['output']\n" +
            "component1['rules'] = '" + rules + "'\n" +
            "component1.execute\n" +
            "component1.copy_result_to(config['outputdir'])\n" +
            "end";

        /// <summary>
        /// The base options come first, and any extra pairs in more are appended after them, so
        /// optional flags such as --scenarioParameterSetId can be added per call.
        /// </summary>
        static int ConvertToRuby(string scenarioPath, string outputPath, string baseDir, params string[] more) =>
            TestData.Run(new[] { "ConvertToRuby", "--componentJsonPath", TestData.ComponentsJson, "--scenarioFilePath", scenarioPath,
                "--outputFilePath", outputPath, "--fileLocationBaseDir", baseDir }.Concat(more).ToArray());

        /// <summary>
        /// ConvertToEsa takes only the definitions, the script path and the output path.
        /// </summary>
        static int ConvertToEsa(string rubyPath, string outputPath) =>
            TestData.Run("ConvertToEsa", "--componentJsonPath", TestData.ComponentsJson, "--rubyPath", rubyPath, "--outputFilePath", outputPath);

        [Fact]
        public void AMissingRequiredOptionPrintsTheHintAndGivesMinusOne()
        {
            // Console output is captured so the hint printed for the missing --scenarioFilePath
            // and --rubyPath can be checked. The finally block restores the real writer even when
            // an assertion throws.
            var output = new StringWriter();
            var standardOutput = System.Console.Out;
            System.Console.SetOut(output);
            try
            {
                Assert.Equal(-1, TestData.Run("ConvertToRuby", "--componentJsonPath", TestData.ComponentsJson, "--outputFilePath", "x.rb", "--fileLocationBaseDir", "."));
                Assert.Equal(-1, TestData.Run("ConvertToEsa", "--componentJsonPath", TestData.ComponentsJson, "--outputFilePath", "x.json"));
            }
            finally
            {
                System.Console.SetOut(standardOutput);
            }
            Assert.Contains("Specify --help for a list of available options and commands.", output.ToString());
        }

        [Fact]
        public void ConvertToRubyWritesAFormat3EsaWithTheChosenParameterSet()
        {
            var dir = TestData.NewDir();
            var esa = TestData.EsaOf(dir, "scenario_v3.json");
            var files = Path.Combine(dir, "files");

            // With no set id, the script gets set 1's values and extras, and rules points at the
            // files/Brules folder.
            Assert.Equal(0, ConvertToRuby(esa, Path.Combine(dir, "first.rb"), files));
            Assert.Equal(ExpectedScript("0.01", Path.Combine(files, "Brules"), true), File.ReadAllText(Path.Combine(dir, "first.rb")));
            Assert.Equal("no gaps", File.ReadAllText(Path.Combine(files, "Brules", "rule.txt")));
            // Again into the same folder: the files are written over.
            Assert.Equal(0, ConvertToRuby(esa, Path.Combine(dir, "first.rb"), files));

            var files2 = Path.Combine(dir, "files2");
            // Set 2 gives tolerance 0.001 and no extras, and its rules value is the extracted
            // file's own path rather than its folder. The magic-comment flag 1 puts the encoding
            // line first.
            Assert.Equal(0, ConvertToRuby(esa, Path.Combine(dir, "second.rb"), files2, "--scenarioParameterSetId", TestData.Set2, "--needMagicCommentEncodingUtf8", "1"));
            Assert.Equal("# -*- encoding: UTF-8 -*-\n" + ExpectedScript("0.001", Path.Combine(files2, "Brules", "rule.txt"), false), File.ReadAllText(Path.Combine(dir, "second.rb")));
            Assert.True(File.Exists(Path.Combine(files2, "Brules", "rule.txt")));
        }

        [Fact]
        public void ConvertToRubyWritesAFormat2EsaTheSameWay()
        {
            var dir = TestData.NewDir();
            var files = Path.Combine(dir, "files");

            // The format 2 package must give the same script and the same extracted file as the
            // format 3 one with its default set.
            Assert.Equal(0, ConvertToRuby(TestData.EsaOf(dir, "scenario_v2.json"), Path.Combine(dir, "out.rb"), files));
            Assert.Equal(ExpectedScript("0.01", Path.Combine(files, "Brules"), true), File.ReadAllText(Path.Combine(dir, "out.rb")));
            Assert.True(File.Exists(Path.Combine(files, "Brules", "rule.txt")));
        }

        [Fact]
        public void ConvertToRubyGivesOneOnAnEsaWithoutScenarioJson()
        {
            var dir = TestData.NewDir();
            // An .esa with no scenario.json exits with 1.
            Assert.Equal(1, ConvertToRuby(TestData.Esa(dir, null), Path.Combine(dir, "out.rb"), dir));
        }

        [Fact]
        public void ConvertToEsaWritesTheScenarioOfARubyScriptThatConvertsBack()
        {
            var dir = TestData.NewDir();
            var ruby = TestData.Ruby(dir, TestData.RubyText);
            var json = Path.Combine(dir, "scenario.json");

            // This is a round trip: Ruby to scenario.json, packed into an .esa, then back to Ruby.
            // The result must be the frame with tolerance, the Heal sub-process, and checker's
            // level set to 'strict'.
            Assert.Equal(0, ConvertToEsa(ruby, json));
            var esa = TestData.Esa(dir, File.ReadAllText(json));
            Assert.Equal(0, ConvertToRuby(esa, Path.Combine(dir, "back.rb"), dir));
            Assert.Equal(
                ScriptStart +
                "component0['tolerance'] = '0.01'\n" +
                "component0['Process'].add 'Heal', {'gap' => '0.5'}\n" +
                "component0.execute\n" +
                "component1['model'] = component0['output']\n" +
                "component1['level'] = 'strict'\n" +
                "component1.execute\n" +
                "component1.copy_result_to(config['outputdir'])\n" +
                "end", File.ReadAllText(Path.Combine(dir, "back.rb")));

            // A script declared UTF-8 is read as UTF-8.
            var declared = TestData.Ruby(TestData.NewDir(), "# -*- encoding: UTF-8 -*-\n" + TestData.RubyText.Replace("'strict'", "'厳密'"));
            // A Japanese word put in place of 'strict' must come through unchanged in the JSON's
            // value field.
            Assert.Equal(0, ConvertToEsa(declared, Path.Combine(dir, "declared.json")));
            Assert.Contains("\"value\":\"厳密\"", File.ReadAllText(Path.Combine(dir, "declared.json")));

            // ConvertToEsa on an .esa writes its scenario.json.
            Assert.Equal(0, ConvertToEsa(esa, Path.Combine(dir, "again.json")));
            // The scenario.json taken from the .esa must have the same text as the one written
            // from the Ruby script.
            Assert.Equal(File.ReadAllText(json), File.ReadAllText(Path.Combine(dir, "again.json")));
        }

        [Fact]
        public void ConvertToEsaDoesNotConvertACustomScript()
        {
            var dir = TestData.NewDir();
            // With no .adc beside the script, ConvertToEsa exits with 1.
            var ruby = TestData.Ruby(dir, TestData.RubyText, withAdc: false);
            Assert.Equal(1, ConvertToEsa(ruby, Path.Combine(dir, "none.json")));

            // An .adc whose RBLastWriteTime does not match the script's write time also gives 1,
            // and the output file is still created, empty.
            File.WriteAllText(Path.ChangeExtension(ruby, ".adc"), "[Scenario]\nRBLastWriteTime=2001/01/01-00:00:00\n");
            Assert.Equal(1, ConvertToEsa(ruby, Path.Combine(dir, "stale.json")));
            Assert.Equal("", File.ReadAllText(Path.Combine(dir, "stale.json")));

            // An .adc value is read whole, however long.
            var longValue = new string('x', 40) + "/sample.rb";
            // The value is 50 characters, 40 x's plus /sample.rb, and GetValue must return it
            // without the spaces around the equals sign.
            File.WriteAllText(Path.Combine(dir, "long.adc"), "[Scenario]\nPath = " + longValue + "\n");
            Assert.Equal(longValue, IniFile.GetValue(Path.Combine(dir, "long.adc"), "Scenario", "Path"));
        }

        [Fact]
        public void ConvertToRubyWritesARubyScriptBackWithTheMagicCommentOnce()
        {
            var dir = TestData.NewDir();
            var ruby = TestData.Ruby(dir, TestData.RubyText);
            var output = Path.Combine(dir, "out.rb");

            // A Ruby input is written back unchanged.
            Assert.Equal(0, ConvertToRuby(ruby, output, dir));
            Assert.Equal(TestData.RubyText, File.ReadAllText(output));

            // The flag adds the encoding comment as the first line.
            Assert.Equal(0, ConvertToRuby(ruby, output, dir, "--needMagicCommentEncodingUtf8", "1"));
            Assert.Equal("# -*- encoding: UTF-8 -*-\n" + TestData.RubyText, File.ReadAllText(output));

            var declared = TestData.Ruby(dir, "# encoding: utf-8\n" + TestData.RubyText);
            // An input that already has an encoding comment in another spelling does not get a
            // second one.
            Assert.Equal(0, ConvertToRuby(declared, output, dir, "--needMagicCommentEncodingUtf8", "1"));
            Assert.Equal("# encoding: utf-8\n" + TestData.RubyText, File.ReadAllText(output));
        }
    }
}
