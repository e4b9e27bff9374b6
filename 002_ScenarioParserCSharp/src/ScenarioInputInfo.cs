/*
 * Records where one component input gets its value: from the output ValueKey of the SourceName
 * component, or from a scenario input when SourceName is exactly config.
 */
namespace ScenarioParser
{
    /// <summary>
    /// コンポーネントの入力キーと、その値の取得元(前段のコンポーネントもしくは config)
    /// </summary>
    internal class ScenarioInputInfo
    {
        public string Key { get; }
        public string SourceName { get; }
        public string ValueKey { get; }
        public bool FromScenarioInput => SourceName == "config";

        public ScenarioInputInfo(string key, string sourceName, string valueKey)
        {
            Key = key;
            SourceName = sourceName;
            ValueKey = valueKey;
        }
    }
}
