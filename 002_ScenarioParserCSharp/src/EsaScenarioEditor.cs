/*
 * Edits an ESA archive. The constructor extracts the archive into a fresh temporary directory and
 * parses its scenario.json into an editable definition. Update methods change that definition; for
 * folder values they also copy files into the extracted tree. OutputEsa writes the definition back
 * to scenario.json and zips the whole directory to a target path, and Dispose deletes the
 * directory. Public methods return an Error.ErrorType cast to int and catch exceptions from the
 * definition. The UUID version and namespace live in static fields of DefinitionV3EditExtentions,
 * so every editor shares them, and the last constructor to run sets them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text;

namespace ScenarioParser
{
	/// <summary>
	/// ESA シナリオの編集機能を提供する
	/// </summary>
	public class EsaScenarioEditor : IDisposable
	{
		private IEditableDefinition ScenarioDefinition { get; set; }
		private string WorkDir { get; set; }

		/// <summary>
		/// 解析対象のシナリオファイルを指定してインスタンスを作成する.
		/// </summary>
		/// <param name="esaPath">変更対象のシナリオファイルのパス</param>
		/// <param name="generatedUuidVersion">生成される uuid のバージョン</param>
		public EsaScenarioEditor(string esaPath, UuidVersion generatedUuidVersion = UuidVersion.Version4)
		{
			// ファイルの解析と読み込み
			var name = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
			// The new GUID in the name keeps each editor's extraction directory separate.
			var tmpDir = Path.Combine(Path.GetTempPath(), $"{name}-{System.Guid.NewGuid()}");
			// When extraction fails, WorkDir and ScenarioDefinition both stay null: update methods
			// then return FailedToUnzip, and the getters return LoadError.
			if (Unzipper.UnzipToDirectory(esaPath, tmpDir))
			{
				WorkDir = tmpDir;

				var scenarioPath = Path.Combine(tmpDir, "scenario.json");
				// The parse result code is not kept; a failed parse shows up later only as a null
				// ScenarioDefinition.
				Parse(scenarioPath);
			}


			// uuid 生成バージョンの設定
			GeneratedUuidVersion = generatedUuidVersion;

			// UUID v5 で設定される namespace id が "en" なパラメータセットのIdであれば、それを指定する
			// (該当しなければ、前に開いたエディタの namespace id を引き継がないように既定値に戻す)
			IList<ScenarioParameterSet> parameterSetList;
			NamespaceForCreatingGuid = Guid.Empty;
			// The lookup needs a loaded definition. On any failure, or when the list is empty, the
			// empty GUID set above stays. The first set's Id must be text the Guid constructor
			// accepts, or the constructor throws.
			if (GeneratedUuidVersion == UuidVersion.Version5 && GetScenarioParameterSetList("en", out parameterSetList) == (int)Error.ErrorType.Success && parameterSetList.Count > 0)
			{
				var id = parameterSetList[0].Id;
				NamespaceForCreatingGuid = new Guid(id);
			}
		}

		#region IDisposable Support
		/// <summary>
		/// A second call finds WorkDir null and does nothing.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
		}

		/// <summary>
		/// 破棄する
		/// </summary>
		/// <param name="disposing"></param>
		protected virtual void Dispose(bool disposing)
		{
			// 一時フォルダを削除する
			try
			{
				if (!string.IsNullOrEmpty(WorkDir) && Directory.Exists(WorkDir))
				{
					// Errors during deletion are swallowed, so the directory can remain on disk.
					// WorkDir is cleared either way, after which update methods return
					// FailedToUnzip.
					Directory.Delete(WorkDir, true);
				}
			}
			catch (Exception)
			{
			}
			WorkDir = null;
		}
		#endregion

		/// <summary>
		/// uuid 生成バージョン
		/// </summary>
		public UuidVersion GeneratedUuidVersion
		{
			get
			{
				// This is static storage, so setting it on one editor changes UUID generation for
				// every editor.
				return DefinitionV3EditExtentions.UuidVersion;
			}
			set
			{
				DefinitionV3EditExtentions.UuidVersion = value;
			}
		}

		/// <summary>
		/// namespaceId の取得および設定
		/// UUID バージョン 5 で、Guid を作る際の namespaceId となる
		/// </summary>
		public Guid NamespaceForCreatingGuid
		{
			get
			{
				return DefinitionV3EditExtentions.NamespaceIdForCreatingGuid;
			}
			set
			{
				DefinitionV3EditExtentions.NamespaceIdForCreatingGuid = value;
			}
		}

		/// <summary>
		/// Checks run in order: extraction, then load, then emptiness. The first step that is
		/// missing decides the error, and errorType is Success only when all three pass.
		/// </summary>
		private bool CanUpdate(out Error.ErrorType errorType)
		{
			if (string.IsNullOrEmpty(WorkDir))
			{
				errorType = Error.ErrorType.FailedToUnzip;
				return false;
			}
			else
			{
				if (ScenarioDefinition == null)
				{
					errorType = Error.ErrorType.LoadError;
					return false;
				}
				else
				{
					if (ScenarioDefinition.IsEmpty)
					{
						errorType = Error.ErrorType.Empty;
						return false;
					}
					else
					{
						errorType = Error.ErrorType.Success;
					}
				}
			}

			return true;
		}

		/// <summary>
		/// シナリオ JSON 内容 の解析
		/// </summary>
		/// <param name="scenarioJsonPath">JSON 内容を記述するファイルパス</param>
		/// <returns>エラー値</returns>
		private Error.ErrorType Parse(string scenarioJsonPath)
		{
			// Cleared first so that a failed parse leaves no earlier definition in place.
			ScenarioDefinition = null;
			try
			{
				Definition definition;
				// A non-success code from DefinitionCreator leaves ScenarioDefinition null.
				// Exceptions while reading or parsing are written to standard error and become
				// LoadError.
				var error = DefinitionCreator.Create(File.ReadAllText(scenarioJsonPath, Encoding.UTF8), out definition);
				if (error == Error.ErrorType.Success)
				{
					ScenarioDefinition = definition;
				}
				return error;
			}
			catch (Exception ex)
			{
				Console.Error.WriteLine(ex.ToString());
				return Error.ErrorType.LoadError;
			}
		}

		/// <summary>
		/// シナリオの表示名を取得する
		/// </summary>
		/// <param name="locale">ロケール</param>
		/// <param name="displayName">シナリオの表示名</param>
		/// <returns>エラーコード</returns>
		public int GetScenarioDisplayName(string locale, out string displayName)
		{
			displayName = null;
			if (ScenarioDefinition == null)
			{
				return (int)Error.ErrorType.LoadError;
			}

			// This needs only a loaded definition, not a non-empty one. A null name for the locale
			// is reported as InvalidArgument.
			var name = ScenarioDefinition.GetDisplayName(locale);
			if (name == null)
			{
				return (int)Error.ErrorType.InvalidArgument;
			}

			displayName = name;
			return (int)Error.ErrorType.Success;
		}

		/// <summary>
		/// シナリオの表示名を更新する
		/// </summary>
		/// <param name="locale">ロケール</param>
		/// <param name="name">表示名</param>
		/// <returns>エラーコード</returns>
		public int UpdateScenarioDisplayName(string locale, string name)
		{
			Error.ErrorType errorType;
			if (!CanUpdate(out errorType))
			{
				return (int)errorType;
			}

			try
			{
				// A false result from the definition means InvalidArgument. A
				// NotImplementedException from it means Unsupported, and any other exception means
				// InvalidArgument. The other update methods use the same mapping.
				return ScenarioDefinition.UpdateScenarioDisplayName(locale, name) ? (int)Error.ErrorType.Success : (int)Error.ErrorType.InvalidArgument;
			}
			catch (Exception ex)
			{
				Console.Error.WriteLine(ex.ToString());
				if (ex is NotImplementedException)
				{
					return (int)Error.ErrorType.Unsupported;
				}
				return (int)Error.ErrorType.InvalidArgument;
			}
		}

		/// <summary>
		/// パラメータセット情報リストを取得する
		/// </summary>
		/// <param name="locale">ロケール</param>
		/// <param name="paramSetList">パラメータセット情報リスト</param>
		/// <returns>エラーコード</returns>
		public int GetScenarioParameterSetList(string locale, out IList<ScenarioParameterSet> paramSetList)
		{
			paramSetList = null;

			if (ScenarioDefinition == null)
			{
				return (int)Error.ErrorType.LoadError;
			}

			try
			{
				// Unlike the update methods, this does not require a non-empty definition.
				paramSetList = ScenarioDefinition.GetParameterSetList(locale);
				return paramSetList == null ? (int)Error.ErrorType.InvalidArgument : (int)Error.ErrorType.Success;
			}
			catch (Exception ex)
			{
				Console.Error.WriteLine(ex.ToString());
				if (ex is NotImplementedException)
				{
					return (int)Error.ErrorType.Unsupported;
				}
				return (int)Error.ErrorType.InvalidArgument;
			}
		}

		/// <summary>
		/// パラメータセットの名称を更新する
		/// </summary>
		/// <param name="parameterSetId">パラメータセットID</param>
		/// <param name="locale">ロケール</param>
		/// <param name="name">名称</param>
		/// <returns>エラーコード</returns>
		public int UpdateScenarioParameterSetName(string parameterSetId, string locale, string name)
		{
			Error.ErrorType errorType;
			if (!CanUpdate(out errorType))
			{
				return (int)errorType;
			}

			try
			{
				return ScenarioDefinition.UpdateScenarioParameterSetName(parameterSetId, locale, name) ? (int)Error.ErrorType.Success : (int)Error.ErrorType.InvalidArgument;
			}
			catch (Exception ex)
			{
				Console.Error.WriteLine(ex.ToString());
				if (ex is NotImplementedException)
				{
					return (int)Error.ErrorType.Unsupported;
				}
				return (int)Error.ErrorType.InvalidArgument;
			}
		}


		/// <summary>
		/// パラメータセットを複製する
		/// </summary>
		/// <param name="srcParamSetId">複製元のパラメータセットID</param>
		/// <param name="addedParamSetId">追加されたパラメータセットのID</param>
		/// <returns>エラーコード</returns>
		public int CopyScenarioParameterSet(string srcParamSetId, out string addedParamSetId)
		{
			addedParamSetId = null;

			Error.ErrorType errorType;
			if (!CanUpdate(out errorType))
			{
				return (int)errorType;
			}

			try
			{
				addedParamSetId = ScenarioDefinition.CopyScenarioParameterSet(srcParamSetId);
				// A null or empty id from the definition counts as failure, and that value is
				// still passed back through addedParamSetId.
				return string.IsNullOrEmpty(addedParamSetId) ? (int)Error.ErrorType.InvalidArgument : (int)Error.ErrorType.Success;
			}
			catch (Exception ex)
			{
				Console.Error.WriteLine(ex.ToString());
				if (ex is NotImplementedException)
				{
					return (int)Error.ErrorType.Unsupported;
				}
				return (int)Error.ErrorType.InvalidArgument;
			}
		}

		/// <summary>
		/// コンポーネントのパラメータの値を変更する
		/// </summary>
		/// <param name="paramSetId">パラメータセットID</param>
		/// <param name="componentName">コンポーネント名</param>
		/// <param name="parameterKey">パラメータ</param>
		/// <param name="value">値</param>
		/// <returns>エラーコード</returns>
		public int UpdateComponentInstanceParameterValue(string paramSetId, string componentName, string parameterKey, string value)
		{
			Error.ErrorType errorType;
			if (!CanUpdate(out errorType))
			{
				return (int)errorType;
			}

			try
			{
				return ScenarioDefinition.UpdateComponentInstanceParameterValue(paramSetId, componentName, parameterKey, value) ? (int)Error.ErrorType.Success : (int)Error.ErrorType.InvalidArgument;
			}
			catch (Exception ex)
			{
				Console.Error.WriteLine(ex.ToString());
				if (ex is NotImplementedException)
				{
					return (int)Error.ErrorType.Unsupported;
				}
				return (int)Error.ErrorType.InvalidArgument;
			}
		}

		/// <summary>
		/// コンポーネントのパラメータの値を変更する
		/// </summary>
		/// <param name="paramSetId">パラメータセットID</param>
		/// <param name="componentName">コンポーネント名</param>
		/// <param name="parameterKey">パラメータ</param>
		/// <param name="valueType">値の型の種類</param>
		/// <param name="srcFilePaths">配置するファイルのパス</param>
		/// <returns>エラーコード</returns>
		public int UpdateComponentInstanceParameterValueEx(string paramSetId, string componentName, string parameterKey, string valueType, string[] srcFilePaths)
		{
			Error.ErrorType errorType;
			if (!CanUpdate(out errorType))
			{
				return (int)errorType;
			}

			// Only folder values are handled; any other kind returns Unsupported before anything
			// is written.
			if (valueType != "folder")
			{
				return (int)Error.ErrorType.Unsupported;
			}

			// ファイル群を ESA のディレクトリに配置する
			var dirInESA = $"ext/{paramSetId}/{componentName}/{parameterKey}";
			var fileRefIdList = new List<string>();
			try
			{
				var dirToWrite = Path.Combine(WorkDir, dirInESA);
				Directory.CreateDirectory(dirToWrite);
				foreach (var path in srcFilePaths)
				{
					var fileName = Path.GetFileName(path);
					// Overwriting lets the same update run again over files that are already
					// there.
					File.Copy(path, Path.Combine(dirToWrite, fileName), true);
					// Each file is registered in the definition under its directory, and the
					// returned reference ids are collected in source order.
					var refId = ScenarioDefinition.AddInternalFileInfo(fileName, dirInESA);
					fileRefIdList.Add(refId);
				}

				// Each value pairs a reference id with the tag internal_files, so two source files
				// give two tuples in copy order.
				var values = fileRefIdList.Select(refId => (refId, "internal_files")).ToArray();
				return ScenarioDefinition.UpdateComponentInstanceParameterValueEx(paramSetId, componentName, parameterKey, valueType, values) ? (int)Error.ErrorType.Success : (int)Error.ErrorType.InvalidArgument;
			}
			catch (Exception ex)
			{
				Console.Error.WriteLine(ex.ToString());
				if (ex is NotImplementedException)
				{
					return (int)Error.ErrorType.Unsupported;
				}
				return (int)Error.ErrorType.InvalidArgument;
			}
		}

		/// <summary>
		/// ESA を出力する
		/// </summary>
		/// <param name="path">出力先のパス</param>
		/// <returns>エラーコード</returns>
		public int OutputEsa(string path)
		{
			// オブジェクトの更新と出力
			if (ScenarioDefinition == null)
			{
				// OutputEsa does not call CanUpdate, so an empty definition can still be written.
				return (int)Error.ErrorType.DefinitionDoesNotExists;
			}

			// Directory.Exists returns false for a null WorkDir as well.
			if (!Directory.Exists(WorkDir))
			{
				// WorkDir が設定されていない場合はファイル内容の取得は失敗しているので出力できない
				return (int)Error.ErrorType.FailedToUnzip;
			}

			// 内容をファイルに出力する
			try
			{
				var jsonstring = ScenarioDefinition.ToJson();
				// UTF8Encoding(false) writes no byte order mark.
				File.WriteAllText(Path.Combine(WorkDir, "scenario.json"), jsonstring, new UTF8Encoding(false));

				// 出力先のファイルを上書きできるように
				if (File.Exists(path))
				{
					File.Delete(path);
				}
				// ZipFile.CreateFromDirectory throws when the target already exists, which is why
				// the old file is deleted first. The zip holds the whole extraction directory,
				// including files added for folder values, and any failure here returns
				// Unsupported.
				ZipFile.CreateFromDirectory(WorkDir, path);
			}
			catch (Exception ex)
			{
				Console.Error.WriteLine(ex.ToString());
				return (int)Error.ErrorType.Unsupported;
			}

			return (int)Error.ErrorType.Success;
		}
	}
}
