/*
 * Reads the scenario_definition JSON and picks a schema by its format_version, then wraps the
 * matching typed object as a Definition. Create parses the string once as a JObject only to read
 * the version, then deserializes the whole string again into the V2 or V3 class. Any exception
 * from parsing or wrapping is returned as LoadError.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ScenarioParser
{
    internal static class DefinitionCreator
    {
        /// <summary>
        /// scenario_definition.jsonの内容をクラスに格納する
        /// </summary>
        /// <param name="jsonString">scenario_definition.jsonの内容</param>
        /// <param name="definition">脚本定義クラス</param>
        /// <returns>成否</returns>
        public static Error.ErrorType Create(string jsonString, out Definition definition)
        {
            definition = null;
            try
            {
                var objects = JObject.Parse(jsonString);

                var formatVersionStr = objects["format_version"]?.ToString();
                // A missing, non-numeric or unparsable version counts as 2. For example, "3.1"
                // gives 3.1 and goes to V3, while an absent key goes to V2.
                if (!double.TryParse(formatVersionStr, out double formatVersion))
                {
                    // 未設定の場合はversion2
                    formatVersion = 2;
                }
                // The split is at 3.0, so "2.9" is read as V2 and "3" as V3.
                if (formatVersion < 3.0)
                {
                    // version2の場合
                    definition = DefinitionV2Wrapper.Create(JsonConvert.DeserializeObject<DefinitionV2.Scenario_definition>(jsonString));
                }
                else
                {
                    // version3以降の場合
                    definition = DefinitionV3Wrapper.Create(JsonConvert.DeserializeObject<DefinitionV3.Scenario_definition>(jsonString));
                }
            }
            catch
            {
                return Error.ErrorType.LoadError;
            }
            return Error.ErrorType.Success;
        }
    }
}
