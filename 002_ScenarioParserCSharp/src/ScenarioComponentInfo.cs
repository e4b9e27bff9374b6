/*
 * Base for scenario component descriptions that fixes Id, Name and Component at construction and
 * leaves graph links, outputs, inputs, sub-processes and parameters to subclasses.
 * CollectAllParameter merges the INI-style checker setting text with the Parameters dictionary
 * into a new map.
 */
using System.Collections.Generic;

namespace ScenarioParser
{
    internal abstract class ScenarioComponentInfo : IScenarioComponentInfo
    {
        public string Id { get; }
        public string Name { get; }
        public string Component { get; }
        public abstract bool NeedToOutput { get; set; }
        public abstract List<string> OutputDirNames { get; set; }
        public abstract List<string> PrevNames { get; }
        public abstract Dictionary<string, List<string>> PrevNameToInputKeys { get; }
        public abstract List<string> NextNames { get; }
        public abstract string OutputKey { get; set; }
        public abstract Dictionary<string, int> ScenarioInputKeysToIndex { get; internal set; }
        internal abstract List<ScenarioInputInfo> InputInfos { get; }
        internal abstract List<ScenarioSubComponentInfo> SubProcesses { get; }
        public abstract string CadVersion { get; }
        internal abstract string CheckerSetting { get; set; }
        public abstract Dictionary<string, string> Parameters { get; }
        public abstract Dictionary<string, List<string>> InternalFiles { get; }

        public ScenarioComponentInfo(string name, string component)
        {
            // This overload makes Id equal to the name.
            Id = name;
            Name = name;
            Component = component;
        }

        public ScenarioComponentInfo(string id, string name, string component)
        {
            // A null or empty id falls back to name. For example, id "" with name "A" gives Id
            // "A".
            if (string.IsNullOrEmpty(id))
            {
                Id = name;
            }
            else
            {
                Id = id;
            }
            Name = name;
            Component = component;
        }

        public List<ISubProcess> ISubProcesses
        {
            get
            {
                // ConvertAll builds a new list on every read, so adding to the result leaves
                // SubProcesses unchanged.
                return SubProcesses.ConvertAll<ISubProcess>((subInfo) => { return subInfo; });
            }
        }
        public virtual Dictionary<string, string> EnvironmentVariables
        {
            get
            {
                // Subclasses that set no variables get a new empty dictionary rather than null.
                return new Dictionary<string, string>();
            }
        }

        internal Dictionary<string, string> CollectAllParameter()
        {
            var allParameter = new Dictionary<string, string>();
            // Checker settings are copied first so the Parameters loop below overwrites any key
            // that both define. For example, checker a=1 with parameter a=2 yields a=2.
            if (!string.IsNullOrEmpty(CheckerSetting))
            {
                var checkerSetting = new Dictionary<string, string>();
                IniFile.ParseIniString(CheckerSetting, out checkerSetting);
                foreach (var param in checkerSetting)
                {
                    allParameter[param.Key] = param.Value;
                }
            }
            foreach (var param in Parameters)
            {
                allParameter[param.Key] = param.Value;
            }
            return allParameter;
        }
    }
}
