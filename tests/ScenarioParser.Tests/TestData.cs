/*
 * Builds test inputs from the data folder next to the test assembly: component definitions, fresh
 * temp folders, .esa zip packages, and Ruby scripts with a matching .adc. Each NewDir call makes a
 * uniquely named folder, so tests that write fixed names such as two_step.rb do not collide.
 */
using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Reflection;

namespace ScenarioParser.Tests
{
    /// <summary>
    /// The files under data/, and the .esa and .rb packages the tests make of them in a new folder.
    /// </summary>
    static class TestData
    {
        public const string Set1 = "11111111-1111-4111-8111-111111111111";
        public const string Set2 = "22222222-2222-4222-8222-222222222222";

        /// <summary>
        /// This Path hides System.IO.Path inside the class, which is why the other members write
        /// System.IO.Path in full.
        /// </summary>
        public static string Path(string name) => System.IO.Path.Combine(AppContext.BaseDirectory, "data", name);
        public static string ComponentsJson => Path("components.json");

        public static ComponentsParser.Parser Components()
        {
            var parser = ComponentsParser.Parser.GetInstance();
            parser.Load(ComponentsJson);
            return parser;
        }

        public static string NewDir()
        {
            // A new GUID in each name gives every test a folder of its own under the temp path.
            var dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "ScenarioParser.Tests-" + Guid.NewGuid());
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>An .esa holding scenarioJson as scenario.json (none when null) and ext/rules/rule.txt.</summary>
        public static string Esa(string dir, string scenarioJson)
        {
            // Each package gets a GUID name, so several can share one folder.
            var esaPath = System.IO.Path.Combine(dir, Guid.NewGuid() + ".esa");
            using (var archive = ZipFile.Open(esaPath, ZipArchiveMode.Create))
            {
                if (scenarioJson != null)
                {
                    // Disposing the writer closes the entry stream before the next entry is
                    // created. The rule entry is written even when scenarioJson is null.
                    using (var writer = new StreamWriter(archive.CreateEntry("scenario.json").Open()))
                    {
                        writer.Write(scenarioJson);
                    }
                }
                using (var writer = new StreamWriter(archive.CreateEntry("ext/rules/rule.txt").Open()))
                {
                    writer.Write("no gaps");
                }
            }
            return esaPath;
        }

        public static string EsaOf(string dir, string dataFile) => Esa(dir, File.ReadAllText(Path(dataFile)));

        /// <summary>A .rb with the text; with its .adc, whose RBLastWriteTime is the .rb's.</summary>
        public static string Ruby(string dir, string text, bool withAdc = true)
        {
            // The name is fixed, so a second call in the same folder overwrites both the script
            // and its .adc.
            var rubyPath = System.IO.Path.Combine(dir, "two_step.rb");
            File.WriteAllText(rubyPath, text);
            if (withAdc)
            {
                // The .adc stores the script's own last write time as yyyy/MM/dd-HH:mm:ss in the
                // invariant culture; ProgramTests shows that a different stored time makes
                // ConvertToEsa give 1.
                var lastWriteTime = File.GetLastWriteTime(rubyPath).ToString("yyyy/MM/dd-HH:mm:ss", CultureInfo.InvariantCulture);
                File.WriteAllText(System.IO.Path.ChangeExtension(rubyPath, ".adc"), "[Scenario]\r\nRBLastWriteTime = " + lastWriteTime + "\r\n");
            }
            return rubyPath;
        }

        public static string RubyText => File.ReadAllText(Path("two_step.rb"));

        /// <summary>Runs the program (ScenarioParserExe's Main) with the arguments.</summary>
        public static int Run(params string[] args)
        {
            // Loads the executable's assembly and invokes its entry point, passing the args array
            // as its single argument; the cast to int takes the exit code from the result.
            return (int)Assembly.Load("ScenarioParserExe").EntryPoint.Invoke(null, new object[] { args });
        }
    }
}
