/*
 * Presents a ScenarioComponentInfo through the IScenarioComponentInfo interface by forwarding each
 * member to the wrapped instance given to the constructor. Parameters is the one member that does
 * more than forward: it returns the merged result of CollectAllParameter.
 */
using System.Collections.Generic;

namespace ScenarioParser
{
    internal class ConvertibleComponentInfo : IScenarioComponentInfo
    {
        /// <summary>
        /// Set only in the constructor. Every property below reads through it at call time, so
        /// later changes to the wrapped instance show up here.
        /// </summary>
        private ScenarioComponentInfo ScenarioComponentInfo { get; }

        public string Name { get { return ScenarioComponentInfo.Name; } }
        public string Component { get { return ScenarioComponentInfo.Component; } }
        public string CadVersion { get { return ScenarioComponentInfo.CadVersion; } }
        public List<string> PrevNames { get { return ScenarioComponentInfo.PrevNames; } }
        public Dictionary<string, List<string>> PrevNameToInputKeys { get { return ScenarioComponentInfo.PrevNameToInputKeys; } }
        public List<string> NextNames { get { return ScenarioComponentInfo.NextNames; } }
        public string OutputKey { get { return ScenarioComponentInfo.OutputKey; } }
        public bool NeedToOutput { get { return ScenarioComponentInfo.NeedToOutput; } }
        public List<string> OutputDirNames { get { return ScenarioComponentInfo.OutputDirNames; } }
        public Dictionary<string, int> ScenarioInputKeysToIndex { get { return ScenarioComponentInfo.ScenarioInputKeysToIndex; } }
        /// <summary>
        /// Each read builds a new dictionary in which explicit parameters override parsed checker
        /// settings, so repeated reads are not the same object.
        /// </summary>
        public Dictionary<string, string> Parameters { get { return ScenarioComponentInfo.CollectAllParameter(); } }
        public Dictionary<string, string> EnvironmentVariables { get { return ScenarioComponentInfo.EnvironmentVariables; } }
        public List<ISubProcess> ISubProcesses { get { return ScenarioComponentInfo.ISubProcesses; } }
        public Dictionary<string, List<string>> InternalFiles { get { return ScenarioComponentInfo.InternalFiles; } }

        public ConvertibleComponentInfo(ScenarioComponentInfo scenarioComponentInfo)
        {
            ScenarioComponentInfo = scenarioComponentInfo;
        }
    }
}
