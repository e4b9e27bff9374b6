/*
 * Adapts CanvasScriptBuilder to IScenarioWriter. The constructor fixes whether the encoding
 * comment is added, and both forms of ToScenario pass that choice on.
 */
using System.Collections.Generic;

namespace ScenarioParser
{
	internal class CanvasScriptWriter : IScenarioWriter
	{
		private bool NeedMagicCommentEncodingUtf8 { get; }

		public CanvasScriptWriter(bool needMagicCommentEncodingUtf8)
		{
			NeedMagicCommentEncodingUtf8 = needMagicCommentEncodingUtf8;
		}

		public string ToScenario(IEnumerable<ScenarioComponentInfo> scenarioComponentInfos)
		{
			return CanvasScriptBuilder.ToScenario(scenarioComponentInfos, NeedMagicCommentEncodingUtf8);
		}

		public string ToScenario(string data)
		{
			return CanvasScriptBuilder.ToScenario(data, NeedMagicCommentEncodingUtf8);
		}
	}
}
