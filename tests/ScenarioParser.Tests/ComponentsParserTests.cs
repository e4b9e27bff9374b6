/*
 * Tests the component definitions parser. After components.json is loaded, each query should
 * return true and fill its out value for a known component, parameter, sub-process, media type or
 * extension, and return false for one the data does not define. A second test passes failing paths
 * to Load and checks that each one returns false while the definitions loaded earlier can still be
 * queried.
 */
using System.IO;
using Xunit;

namespace ScenarioParser.Tests
{
    public class ComponentsParserTests
    {
        [Fact]
        public void AnswersQueriesOnTheComponentDefinitions()
        {
            var parser = ComponentsParser.Parser.GetInstance();
            // ReLoad is used here rather than Load, and both its true result and IsLoaded must
            // hold before any of the queries below are trusted.
            Assert.True(parser.ReLoad(TestData.ComponentsJson));
            Assert.True(parser.IsLoaded);

            Assert.True(parser.GetSectionName("converter", out string section));
            Assert.Equal("CONVERTER", section);
            Assert.False(parser.GetSectionName("unknown", out _));

            Assert.True(parser.IsParameterExists("converter", "tolerance"));
            // level is not a parameter of converter, so both the existence check and the
            // GetMandatory call on it give false.
            Assert.False(parser.IsParameterExists("converter", "level"));

            Assert.True(parser.GetMandatory("converter", "tolerance", out bool mandatory) && mandatory);
            Assert.False(parser.GetMandatory("converter", "level", out mandatory));
            Assert.True(parser.GetSubProcessMandatory("converter", "Heal", "gap", out mandatory) && mandatory);
            Assert.False(parser.GetSubProcessMandatory("converter", "Heal", "other", out mandatory));

            Assert.True(parser.GetOutputKey("checker", out string outputKey));
            Assert.Equal("report", outputKey);
            // For mesher the output key lookup and the input media type lookup both give false;
            // their out values are discarded.
            Assert.False(parser.GetOutputKey("mesher", out _));

            Assert.True(parser.GetInputMediaType("converter", out string inputType));
            Assert.Equal("cad/step", inputType);
            Assert.True(parser.GetOutputMediaType("converter", out string outputType));
            Assert.Equal("cad/iges", outputType);
            Assert.False(parser.GetInputMediaType("mesher", out _));

            // The extensions come back in the definition's order, .stp before .step.
            Assert.True(parser.GetExtensions("cad/step", out string[] extensions));
            Assert.Equal(new[] { ".stp", ".step" }, extensions);
            Assert.False(parser.GetExtensions("image/png", out _));
        }

        [Fact]
        public void LoadOfAMissingOrMalformedFileGivesFalse()
        {
            var parser = TestData.Components();
            var dir = TestData.NewDir();
            var malformed = Path.Combine(dir, "components.json");
            File.WriteAllText(malformed, "{ \"format_version\": 2, \"components\": [");

            // There are three failing inputs: a path that does not exist, the truncated JSON
            // written above, and null. Each must give false rather than throw.
            Assert.False(parser.Load(Path.Combine(dir, "missing.json"), true));
            Assert.False(parser.Load(malformed, true));
            Assert.False(parser.Load(null, true));
            // A failed reload keeps the definitions already loaded.
            Assert.True(parser.GetSectionName("converter", out _));
        }
    }
}
