/*
 * A component's sub process that also carries a group id and an editable list of
 * ComponentParameter, from which the Parameters dictionary required by the base class is built.
 */
using System.Collections.Generic;

namespace ScenarioParser
{
    class SubComponentInstance : ScenarioSubComponentInfo
    {
        public string GroupId { get; }
        public List<ComponentParameter> ComponentParameters { get; }

        public SubComponentInstance(string groupId, string name, string subProcess) : base(name, subProcess)
        {
            GroupId = groupId;
            ComponentParameters = new List<ComponentParameter>();
        }

        /// <summary>
        /// Rebuilt on every get, so edits to the returned dictionary never reach
        /// ComponentParameters. Where two parameters share a key, the later one wins.
        /// </summary>
        public override Dictionary<string, string> Parameters
        {
            get
            {
                var parameters = new Dictionary<string, string>();
                foreach (ComponentParameter compParam in ComponentParameters)
                {
                    parameters[compParam.Key] = compParam.Value;
                }
                return parameters;
            }
        }
    }
}
