/*
 * Base for a component's sub process. Name and sub process are fixed at construction, and each
 * subclass decides how its Parameters dictionary is produced.
 */
using System.Collections.Generic;

namespace ScenarioParser
{
    /// <summary>
    /// コンポーネントのサブプロセスの情報
    /// </summary>
    internal abstract class ScenarioSubComponentInfo : ISubProcess
    {
        public string Name { get; }
        public string SubProcess { get; }
        public abstract Dictionary<string, string> Parameters { get; }

        public ScenarioSubComponentInfo(string name, string subProcess)
        {
            Name = name;
            SubProcess = subProcess;
        }
    }
}
