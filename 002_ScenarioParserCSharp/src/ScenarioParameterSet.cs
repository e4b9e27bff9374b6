/*
 * Holds a parameter set's ID and display name, both set once by the constructor and read-only
 * afterwards.
 */
namespace ScenarioParser
{
    /// <summary>
    /// シナリオのパラメータセット(ID と表示名)
    /// </summary>
    public class ScenarioParameterSet
    {
        public string Id { get; }
        public string DisplayName { get; }

        public ScenarioParameterSet(string id, string displayName)
        {
            Id = id;
            DisplayName = displayName;
        }
    }
}
