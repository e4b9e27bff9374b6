/*
 * Turns a sequence of component infos into script text. It writes an optional UTF-8 encoding
 * comment and a session header, then one create_component line per component. Each component gets
 * a variable named by its position: component0, component1 and so on. After that, each component
 * in turn gets its input wiring, parameters, environment variables, subprocesses, an execute line
 * and an optional result copy, and the script ends with "end". Execute lines follow the sequence
 * order, so that order is the run order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ScenarioParser
{
	internal class CanvasScriptBuilder
	{
		private static string MagicCommentEncodingUtf8 => "# -*- encoding: UTF-8 -*-";
		private string CreatedComponentName { get; }
		private ScenarioComponentInfo CompInfo { get; }

		private CanvasScriptBuilder(string uniqueName, ScenarioComponentInfo scenarioComponentInfo)
		{
			CreatedComponentName = uniqueName;
			CompInfo = scenarioComponentInfo;
		}

		public static string ToScenario(IEnumerable<ScenarioComponentInfo> scenarioComponentInfos, bool needMagicCommentEncodingUtf8)
		{
			var sb = new StringBuilder();
			if (needMagicCommentEncodingUtf8) sb.Append(MagicCommentEncodingUtf8 + "\n");

			sb.Append(OpenSession);

			// Variable names come from position, not from the component name, so the third info
			// becomes component2.
			var builders = scenarioComponentInfos.Select((compInfo, index) => new CanvasScriptBuilder("component" + index.ToString(), compInfo)).ToList();

			// Every component is created before any wiring is written, so an input line may name a
			// source component that comes later in the sequence.
			builders.ForEach((builder) => sb.Append(builder.CreateComponent));

			// The map is keyed by component name, and duplicate names make ToDictionary throw.
			var builderMap = builders.ToDictionary(builder => builder.CompInfo.Name);

			builders.ForEach((builder) => AddRuby(builder, builderMap, ref sb));

			sb.Append("end");

			return sb.ToString();
		}

		/// <summary>
		/// Used when the script text already exists; it only adds the encoding comment in front
		/// when asked.
		/// </summary>
		public static string ToScenario(string rubyString, bool needMagicCommentEncodingUtf8)
		{
			if (needMagicCommentEncodingUtf8) return rubyString.Insert(0, MagicCommentEncodingUtf8 + "\n");
			return rubyString;
		}

		private static void AddRuby(CanvasScriptBuilder builder, Dictionary<string, CanvasScriptBuilder> builderMap, ref StringBuilder ruby)
		{
			// Inputs that lack a key, a value key or a source are not wired.
			foreach (var input in builder.CompInfo.InputInfos.Where(inputInfo =>
				!string.IsNullOrEmpty(inputInfo.Key) &&
				!string.IsNullOrEmpty(inputInfo.ValueKey) &&
				!string.IsNullOrEmpty(inputInfo.SourceName)))
			{
				var valueKey = input.ValueKey;
				// とりあえず、inputfile1 という inputfile しかない Validator なら -i 指定時に inputfile という valuekey を期待するので
				if (builder.CompInfo.InputInfos.Count == 1 && input.SourceName == "config" && valueKey == "inputfile1") valueKey = "inputfile";

				// 前のプロセスのcomponent名を取得
				var sourceComponentName = input.SourceName;

				// configの場合はそのまま使用
				if (sourceComponentName != "config")
				{
					// Any source other than config must be the name of a component in builderMap,
					// or the lookup throws KeyNotFoundException.
					sourceComponentName = builderMap[sourceComponentName].CreatedComponentName;
				}

				// For example, component1 fed key 'in' from the component created as component0
				// with value key 'out' gives component1['in'] = component0['out'].
				ruby.AppendFormat("{0}['{1}'] = {2}['{3}']\n", builder.CreatedComponentName, input.Key, sourceComponentName, valueKey);
			}

			// Setup lines are all written before execute so that they apply to this run, and
			// results are copied only after it.
			ruby.Append(builder.SetParameter);
			ruby.Append(builder.SetEnvironmentVariables);
			ruby.Append(builder.AddSubProcesses);

			ruby.AppendFormat("{0}.execute\n", builder.CreatedComponentName);

			if (builder.CompInfo.NeedToOutput) ruby.Append(builder.CopyResult);
		}

		private static string OpenSession
		{
			get
			{
				var openSession = new StringBuilder();
				openSession.Append("require 'canvas'\n");
				openSession.Append("CANVAS::Session.open do |session|\n");
				openSession.Append("config = session.parse_config(ARGV[0])\n");
				openSession.Append("session.shared_workdir = config['shared_workdir']\n");
				return openSession.ToString();
			}
		}

		private string CreateComponent
		{
			get
			{
				// Without a CAD version the option is left out. Component 'X' with version '2'
				// gives component0 = session.create_component('X', :cad_version => '2').
				if (string.IsNullOrEmpty(CompInfo.CadVersion))
				{
					return string.Format("{0} = session.create_component('{1}')\n", CreatedComponentName, CompInfo.Component);
				}
				else
				{
					return string.Format("{0} = session.create_component('{1}', :cad_version => '{2}')\n", CreatedComponentName, CompInfo.Component, CompInfo.CadVersion);
				}
			}
		}

		private string SetParameter
		{
			get
			{
				var setParameter = new StringBuilder();
				foreach (var param in CompInfo.CollectAllParameter())
				{
					// Values are escaped for single quotes, but keys are written as they are.
					setParameter.AppendFormat("{0}['{1}'] = '{2}'\n", CreatedComponentName, param.Key, StringifySingleQuotedStringLiteral(param.Value));
				}
				return setParameter.ToString();
			}
		}

		private string SetEnvironmentVariables
		{
			get
			{
				var setEnvs = new StringBuilder();
				foreach (var env in CompInfo.EnvironmentVariables)
				{
					setEnvs.AppendFormat("{0}.set_environment_variable('{1}', '{2}')\n", CreatedComponentName, env.Key, StringifySingleQuotedStringLiteral(env.Value));
				}
				return setEnvs.ToString();
			}
		}

		private string AddSubProcesses
		{
			get
			{
				var subprocess = new StringBuilder();
				foreach (var sub in CompInfo.SubProcesses)
				{
					subprocess.Append(CreatedComponentName);
					subprocess.Append("['Process'].add ");
					subprocess.AppendFormat("'{0}', ", sub.SubProcess);
					subprocess.Append("{");
					bool isFirst = true;
					// Parameters with an empty key are skipped, and isFirst places commas only
					// between pairs that are written. For example, keys a, '' and b give {'a' =>
					// '1','b' => '2'}.
					foreach (var p in sub.Parameters)
					{
						if (!string.IsNullOrEmpty(p.Key))
						{
							if (!isFirst) subprocess.Append(",");
							else isFirst = false;
							subprocess.AppendFormat("'{0}' => '{1}'", p.Key, StringifySingleQuotedStringLiteral(p.Value));
						}
					}
					subprocess.Append("}\n");
				}
				return subprocess.ToString();
			}
		}

		private string CopyResult
		{
			get
			{
				// With no output directory names, results go straight into config['outputdir'].
				// Otherwise one copy is made per name, each into a subfolder of that directory.
				if (CompInfo.OutputDirNames == null || !CompInfo.OutputDirNames.Any())
				{
					return $"{CreatedComponentName}.copy_result_to(config['outputdir'])\n";
				}
				var copyResult = new StringBuilder();
				foreach (var outDirName in CompInfo.OutputDirNames)
				{
					copyResult.AppendFormat("output_dir_path = File.join(config['outputdir'], \"{0}\")\n", outDirName);
					copyResult.AppendFormat("{0}.copy_result_to(output_dir_path)\n", CreatedComponentName);
				}
				return copyResult.ToString();
			}
		}

		private static string StringifySingleQuotedStringLiteral(string value)
		{
			// Null and empty both become empty. Backslashes are doubled before quotes are escaped,
			// so the backslash added for a quote is not doubled again: a'b\ becomes a\'b\\.
			if (string.IsNullOrEmpty(value)) return string.Empty;

			value = value.Replace("\\", "\\\\");
			value = value.Replace("'", "\\'");

			return value;
		}
	}
}
