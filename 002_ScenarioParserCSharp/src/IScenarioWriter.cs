/*
 * Produces scenario text either from component infos or from a single data string.
 */
using System.Collections.Generic;

namespace ScenarioParser
{
    /// <summary>
    /// シナリオを書き出す
    /// </summary>
    internal interface IScenarioWriter
    {
        string ToScenario(IEnumerable<ScenarioComponentInfo> scenarioComponentInfos);
        string ToScenario(string data);
    }
}
