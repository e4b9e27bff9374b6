/*
 * Holds one internal component instance of a parameter-set group: its group id, name, component
 * and attached parameters, split into custom and normal ones.
 */
using System.Collections.Generic;
using System.Linq;
using ComponentsParser;

namespace ScenarioParser
{
    class InternalComponentInstance
    {
        public string GroupId { get; }
        public string Name { get; }
        public string Component { get; }
        public List<ComponentParameter> ComponentParameters { get; }

        public InternalComponentInstance(string groupId, string name, string component)
        {
            GroupId = groupId;
            Name = name;
            Component = component;
            ComponentParameters = new List<ComponentParameter>();
        }

        /// <summary>
        /// Takes the last parameter flagged as custom, or null when there is none.
        /// </summary>
        public ComponentParameter CustomParameter =>
            ComponentParameters.LastOrDefault(compParam => compParam.IsCustomParameters);

        public IEnumerable<ComponentParameter> NormalParameters =>
            ComponentParameters.Where(compParam => !compParam.IsCustomParameters);
    }
}
