/*
 * Holds one component's data for script generation. The constructor starts every list and
 * dictionary empty and turns output off, so callers fill the collections in place. OutputKey,
 * CadVersion and CheckerSetting stay null until they are set.
 */
using System.Collections.Generic;
using System.Linq;

namespace ScenarioParser
{
	internal class CanvasComponentInstance : ScenarioComponentInfo
	{
		public override bool NeedToOutput { get; set; }
		public override List<string> OutputDirNames { get; set; }
		public override List<string> PrevNames { get; }
		public override Dictionary<string, List<string>> PrevNameToInputKeys
		{
			get
			{
				// Inputs fed by the scenario itself are skipped, and the rest are grouped by
				// source. For example, inputs a and b from X plus input c from a scenario input
				// give { X: [a, b] }.
				return InputInfos.Where(input => !input.FromScenarioInput).GroupBy(input => input.SourceName).ToDictionary((g) => g.Key, (g) => g.Select(input => input.Key).ToList());
			}
		}
		public override List<string> NextNames { get; }
		public override string OutputKey { get; set; }
		public override Dictionary<string, int> ScenarioInputKeysToIndex { get; internal set; }
		internal override List<ScenarioInputInfo> InputInfos { get; }
		internal override List<ScenarioSubComponentInfo> SubProcesses { get; }
		public override string CadVersion { get; }
		internal override string CheckerSetting { get; set; }
		public override Dictionary<string, string> Parameters { get; }
		public override Dictionary<string, List<string>> InternalFiles
		{
			get
			{
				// A new empty dictionary is built on each read, so anything added to the returned
				// dictionary is not kept.
				return new Dictionary<string, List<string>>();
			}
		}

		public CanvasComponentInstance(string name, string component) : base(name, component)
		{
			NeedToOutput = false;
			OutputDirNames = new List<string>();
			PrevNames = new List<string>();
			NextNames = new List<string>();
			ScenarioInputKeysToIndex = new Dictionary<string, int>();
			InputInfos = new List<ScenarioInputInfo>();
			SubProcesses = new List<ScenarioSubComponentInfo>();
			Parameters = new Dictionary<string, string>();
		}
	}
}
