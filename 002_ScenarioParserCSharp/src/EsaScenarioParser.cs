/*
 * Reads scenario.json straight out of an ESA zip without extracting it, builds a definition from
 * it, and turns that definition into component instances ordered so that each comes after its
 * predecessors. ConvertToComponentInstance always parses again. The getters parse only when no
 * definition is held yet, and return null if loading fails. After conversion, a lone output
 * directory name on the only outputting instance is removed, and the list is then sorted by
 * PrevNames.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using ComponentsParser;

namespace ScenarioParser
{
	/// <summary>
	/// ESAシナリオ構築用情報の解析
	/// </summary>
	internal class EsaScenarioParser
	{
		private string EsaPath { get; set; }

		public EsaScenarioParser(string esaPath)
		{
			EsaPath = esaPath;
		}

		private IDefinition ScenarioDefinition { get; set; }

		public Error.ErrorType ConvertToComponentInstance(string fileLocationBaseDir, string selectedParameterSetId, ComponentsParser.Parser componentParser, out List<ComponentInstance> componentInstances)
		{
			componentInstances = null;
			// Always parses the archive again, replacing any definition the getters cached.
			var parsed = Parse();
			if (parsed != Error.ErrorType.Success)
			{
				return parsed;
			}

			if (ScenarioDefinition.IsEmpty)
			{
				// 一つでも空の定義があれば、ScenarioDefinition は作られないので、ここに来ることはないはず
				return Error.ErrorType.Empty;
			}

			// A missing or unloaded component parser is reported as DefinitionDoesNotExists.
			if (componentParser == null || !componentParser.IsLoaded)
			{
				return Error.ErrorType.DefinitionDoesNotExists;
			}

			// Scenario から ComponentInstance リストを取得する
			var converted = ScenarioDefinition.GetComponentInstances(componentParser, CultureInfo.CurrentCulture, fileLocationBaseDir, selectedParameterSetId, out componentInstances);
			if (converted != Error.ErrorType.Success)
			{
				return converted;
			}

			// 出力対象となるコンポーネントインスタンスが1つの場合、出力ディレクトリが1つしか指定されていない場合は個別フォルダを掘らないようにする
			if (componentInstances.Count(compInst => compInst.NeedToOutput) == 1)
			{
				var onlyOneOutputComponentsInstance = componentInstances.First(compInst => compInst.NeedToOutput);
				if (onlyOneOutputComponentsInstance.OutputDirNames.Count() == 1)
				{
					onlyOneOutputComponentsInstance.OutputDirNames.Clear();
				}
			}

			// Sort builds a List, so the cast keeps that list.
			componentInstances = Sort(componentInstances) as List<ComponentInstance>;

			return Error.ErrorType.Success;
		}
		/// <summary>
		/// コンポーネントインスタンスを、前段のコンポーネントが先に来るよう
		/// 依存関係順に並び替えます
		/// </summary>
		/// <param name="componentInstances"></param>
		/// <returns></returns>
		private static IReadOnlyList<ComponentInstance> Sort(IEnumerable<ComponentInstance> componentInstances)
		{
			var sortedComponentInstances = new List<ComponentInstance>();
			// Instance names must be unique, or ToDictionary throws.
			var componentInstanceMap = componentInstances.ToDictionary((compInst) => compInst.Name);
			foreach (var componentInstance in componentInstances)
			{
				// Visiting in input order keeps that order wherever dependencies allow. For
				// example, C and B both after A, given as C, B, A, come out as A, C, B.
				AddInProcessingOrder(componentInstance, componentInstanceMap, ref sortedComponentInstances);
			}

			return sortedComponentInstances;
		}

		private static void AddInProcessingOrder(ComponentInstance componentInstance, Dictionary<string, ComponentInstance> componentInstanceMap, ref List<ComponentInstance> sortedComponentInstances)
		{
			// This check makes each instance appear once, however many successors reach it.
			if (sortedComponentInstances.Contains(componentInstance))
			{
				return;
			}

			foreach (var prevName in componentInstance.PrevNames)
			{
				// Every PrevName must name an instance in the map, or the lookup throws
				// KeyNotFoundException.
				AddInProcessingOrder(componentInstanceMap[prevName], componentInstanceMap, ref sortedComponentInstances);
			}

			sortedComponentInstances.Add(componentInstance);
		}


		/// <summary>
		/// 表示名を取得する
		/// </summary>
		/// <param name="cultureName">ロケール名</param>
		/// <returns>表示名</returns>
		public string GetDisplayName(string cultureName)
		{
			// The definition loads lazily. A failed parse leaves it null, so null is returned and
			// the next call tries again.
			if (ScenarioDefinition == null)
			{
				Parse();
			}

			return ScenarioDefinition?.GetDisplayName(cultureName);
		}

		/// <summary>
		/// 入力対象のメディアタイプを取得する。
		/// </summary>
		/// <returns>入力対象のメディアタイプ</returns>
		public List<string> GetInputMediaTypes()
		{
			if (ScenarioDefinition == null)
			{
				Parse();
			}

			return ScenarioDefinition?.InputMediaTypes?.ToList();
		}

		/// <summary>
		/// 出力対象のメディアタイプを取得する。
		/// </summary>
		/// <returns>出力対象のメディアタイプ</returns>
		public List<string> GetOutputMediaTypes()
		{
			if (ScenarioDefinition == null)
			{
				Parse();
			}

			return ScenarioDefinition?.OutputMediaTypes?.ToList();
		}

		/// <summary>
		/// パラメータセット一覧を取得する
		/// </summary>
		/// <param name="cultureName">ロケール名</param>
		/// <returns>パラメータセット一覧</returns>
		public List<ScenarioParameterSet> GetParameterSetList(string cultureName)
		{
			if (ScenarioDefinition == null)
			{
				Parse();
			}

			return ScenarioDefinition?.GetParameterSetList(cultureName);
		}

		/// <summary>
		/// シナリオ解析
		/// </summary>
		/// <returns>エラーコード</returns>
		private Error.ErrorType Parse()
		{
			string jsonString;
			var result = Load(out jsonString);
			if (result == Error.ErrorType.Success)
			{
				Definition definition;
				result = DefinitionCreator.Create(jsonString, out definition);
				// Assigned even when Create fails, taking whatever definition came back through
				// out.
				ScenarioDefinition = definition;
			}
			return result;
		}

		/// <summary>
		/// シナリオファイル読み込み
		/// </summary>
		/// <param name="jsonString">エラーとなった場合はnull</param>
		/// <returns>エラーコード</returns>
		public Error.ErrorType Load(out string jsonString)
		{
			jsonString = null;
			// A missing archive and a missing entry both give FileDoesNotExists. Other failures,
			// such as a file that is not a zip, give LoadError.
			if (!File.Exists(EsaPath))
			{
				return Error.ErrorType.FileDoesNotExists;
			}

			try
			{
				using (var archive = ZipFile.OpenRead(EsaPath))
				{
					// The entry name must match exactly and sit at the archive root.
					var entry = archive.GetEntry("scenario.json");
					if (entry == null)
					{
						return Error.ErrorType.FileDoesNotExists;
					}

					using (var reader = new StreamReader(entry.Open(), Encoding.UTF8))
					{
						jsonString = reader.ReadToEnd();
					}
				}
			}
			catch
			{
				return Error.ErrorType.LoadError;
			}
			return Error.ErrorType.Success;
		}
	}
}
