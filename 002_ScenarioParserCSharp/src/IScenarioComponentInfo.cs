/*
 * Read-only view of one component in a parsed scenario: its name and component, and the upstream
 * and downstream components by name, with the input keys each upstream feeds. It also holds its
 * output key and whether it becomes a scenario output, each scenario input key's index, and its
 * parameters, environment variables, sub processes and internal files.
 */
using System.Collections.Generic;

namespace ScenarioParser
{
    /// <summary>
    /// シナリオ内のコンポーネントの情報
    /// </summary>
    public interface IScenarioComponentInfo
    {
        string Name { get; }
        string Component { get; }
        string CadVersion { get; }
        List<string> PrevNames { get; }
        Dictionary<string, List<string>> PrevNameToInputKeys { get; }
        List<string> NextNames { get; }
        string OutputKey { get; }
        bool NeedToOutput { get; }
        List<string> OutputDirNames { get; }
        Dictionary<string, int> ScenarioInputKeysToIndex { get; }
        Dictionary<string, string> Parameters { get; }
        Dictionary<string, string> EnvironmentVariables { get; }
        List<ISubProcess> ISubProcesses { get; }
        Dictionary<string, List<string>> InternalFiles { get; }
    }

    /// <summary>
    /// コンポーネントのサブプロセスの情報
    /// </summary>
    public interface ISubProcess
    {
        string Name { get; }
        string SubProcess { get; }
        Dictionary<string, string> Parameters { get; }
    }
}
