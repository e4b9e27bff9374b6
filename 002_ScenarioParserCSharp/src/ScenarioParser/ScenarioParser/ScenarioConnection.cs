/*
 * Describes one directed edge in the scenario graph, from a source connector to a target
 * connector, each identified by type, name and io key. An edge whose source type is
 * "scenario_input" starts at a scenario input, and one whose target type is "scenario_output" ends
 * at a scenario output.
 */
using System;

namespace ScenarioParser
{
    internal class ScenarioConnection
    {
        public class Connector
        {
            public string Type { get; set; }
            public string Name { get; set; }
            public string Io { get; set; }

            internal Connector(string type, string name, string io)
            {
                Type = type;
                Name = name;
                Io = io;
            }
        }

        /// <summary>
        /// ComponentInstance.InputInfos cuts this prefix off scenario input names by length and
        /// puts EsaWorkDirScenarioInputPrefix in its place.
        /// </summary>
        internal const string ScenarioInputPrefix = "ScenarioInput-";
        internal const string EsaWorkDirScenarioInputPrefix = "inputfile";

        public Connector Source { get; set; }
        public Connector Target { get; set; }

        public bool IsStart { get { return Source.Type == "scenario_input"; } }
        public bool IsEnd { get { return Target.Type == "scenario_output"; } }

        internal ScenarioConnection(string sourceType, string sourceName, string sourceIo, string targetType, string targetName, string targetIo)
        {
            Source = new Connector(sourceType, sourceName, sourceIo);
            Target = new Connector(targetType, targetName, targetIo);
        }
    }
}
