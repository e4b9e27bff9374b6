/*
 * Command-line entry point with two subcommands that convert between .esa scenario data and Ruby
 * scenario script. Each subcommand checks its required options and loads the components JSON into
 * the component parser. It then passes that parser to a scenario parser for the conversion and
 * writes the resulting text to the output path. A missing required option gives exit code -1. A
 * failed Ruby conversion gives 1, and otherwise the conversion's own result is returned.
 */
using Microsoft.Extensions.CommandLineUtils;
using System;
using System.IO;
using System.Text;

namespace ScenarioParserExe {
    class Program {
        /// <summary>
        /// Passing false means no byte-order mark is written, so both subcommands produce plain
        /// UTF-8 files.
        /// </summary>
        private static readonly Encoding OutputEncoding = new UTF8Encoding(false);

        static int Main(string[] args) {
            // With throwOnUnexpectedArg false, unrecognized arguments do not raise an exception
            // during parsing.
            var app = new CommandLineApplication(throwOnUnexpectedArg: false) {
                Description = "Execute specified commands for converting scenario data.",
            };
            app.HelpOption("-?|-h|--help");

            app.Command("ConvertToRuby", command => {
                command.Description = "Convert esa to scenario script.";
                command.HelpOption("-?|-h|--help");

                var componentJsonPathOption = command.Option("--componentJsonPath", "File path to components.json.", CommandOptionType.SingleValue);
                var scenarioFilePathOption = command.Option("--scenarioFilePath", "File path to .esa file to be converted into Scenario script.", CommandOptionType.SingleValue);
                var outputFilePathOption = command.Option("--outputFilePath", "File path to write converted result to.", CommandOptionType.SingleValue);
                var fileLocationBaseDirOption = command.Option("--fileLocationBaseDir", "Directory path for extracting internal files.", CommandOptionType.SingleValue);
                var needMagicCommentEncodingUtf8Option = command.Option("--needMagicCommentEncodingUtf8", "Whether to add a magic comment to the converted ruby indicating that the encoding is UTF-8.", CommandOptionType.SingleValue);
                // Optional; when absent the id stays null and is passed on as null.
                var scenarioParameterSetIdOption = command.Option("--scenarioParameterSetId", "Directory path for extracting internal files.", CommandOptionType.SingleValue);
                command.OnExecute(() => {
                    // Only these four options are required, and the magic-comment and
                    // parameter-set options may be omitted. A missing one prints the usage hint
                    // and returns -1 without touching any file.
                    if (componentJsonPathOption.HasValue() == false ||
                        scenarioFilePathOption.HasValue() == false ||
                        outputFilePathOption.HasValue() == false ||
                        fileLocationBaseDirOption.HasValue() == false) {
                        command.ShowHint();
                        return -1;
                    }

                    bool needMagicCommentEncodingUtf8 = false;
                    if (needMagicCommentEncodingUtf8Option.HasValue()) {
                        // Only the exact text "1" enables the magic comment, so values like "true"
                        // or "yes" leave it false.
                        needMagicCommentEncodingUtf8 = needMagicCommentEncodingUtf8Option.Value() == "1";
                    }

                    string scenarioParameterSetId = null;
                    if (scenarioParameterSetIdOption.HasValue()) {
                        scenarioParameterSetId = scenarioParameterSetIdOption.Value();
                    }

                    string rubyString = "";
                    // When the conversion reports failure the command returns 1 before the write
                    // below, so no output file is created or overwritten.
                    if (!ConvertToRuby(
                        componentJsonPathOption.Value(),
                        scenarioFilePathOption.Value(),
                        fileLocationBaseDirOption.Value(),
                        needMagicCommentEncodingUtf8,
                        scenarioParameterSetId,
                        out rubyString)) {
                        return 1;
                    }

                    // WriteAllText replaces any existing file at the output path.
                    File.WriteAllText(outputFilePathOption.Value(), rubyString, OutputEncoding);
                    return 0;
                });
            });

            app.Command("ConvertToEsa", command => {
                command.Description = "Convert scenario script to scenario json.";
                command.HelpOption("-?|-h|--help");

                var componentJsonPathOption = command.Option("--componentJsonPath", "File path to components.json.", CommandOptionType.SingleValue);
                var rubyPathOption = command.Option("--rubyPath", "File path to Scenario script to be converted into .esa file.", CommandOptionType.SingleValue);
                var outputFilePathOption = command.Option("--outputFilePath", "File path to write converted result to.", CommandOptionType.SingleValue);
                command.OnExecute(() => {
                    if (componentJsonPathOption.HasValue() == false ||
                        rubyPathOption.HasValue() == false ||
                        outputFilePathOption.HasValue() == false) {
                        command.ShowHint();
                        return -1;
                    }

                    string jsonString = "";
                    // The int from the scenario parser becomes the exit code unchanged.
                    int result = ConvertToEsa(componentJsonPathOption.Value(), rubyPathOption.Value(), out jsonString);
                    // The file is written whatever the result value is, so the output path
                    // receives jsonString even when the conversion returns a non-zero code.
                    File.WriteAllText(outputFilePathOption.Value(), jsonString, OutputEncoding);
                    return result;
                });
            });

            // Execute parses args, runs the matching subcommand's OnExecute callback and returns
            // its value as the process exit code.
            return app.Execute(args);
        }

        private static bool ConvertToRuby(
            string componentJsonPath,
            string scenarioFilePath,
            string fileLocationBaseDir,
            bool needMagicCommentEncodingUtf8,
            string scenarioParameterSetId,
            out string rubyString) {

            // The out parameter is set to an empty string up front so it has a value even if a
            // later call throws.
            rubyString = "";

            // Load runs before the scenario parser is built, so the components data is in place
            // when that parser receives the component parser.
            var parser = ComponentsParser.Parser.GetInstance();
            parser.Load(componentJsonPath, false);

            var scenarioParser = new ScenarioParser.Parser(parser);

            return scenarioParser.ConvertToRuby(
                scenarioFilePath, 
                fileLocationBaseDir, 
                needMagicCommentEncodingUtf8,
                scenarioParameterSetId,
                out rubyString);
        }

        /// <summary>
        /// Unlike ConvertToRuby, this returns the scenario parser's int status directly instead of
        /// a bool, and the caller uses it as the exit code.
        /// </summary>
        private static int ConvertToEsa(string componentJsonPath, string rubyPath, out string jsonString) {
            jsonString = "";

            var parser = ComponentsParser.Parser.GetInstance();
            parser.Load(componentJsonPath, false);

            var scenarioParser = new ScenarioParser.Parser(parser);
            return scenarioParser.ConvertToEsa(rubyPath, out jsonString);
        }
    }
}
