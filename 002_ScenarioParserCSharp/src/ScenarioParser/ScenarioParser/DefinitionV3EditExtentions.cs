/*
 * Adds in-place editing operations to a deserialized version 3 scenario_definition. They change
 * display names in the ja/en i18n tables, copy a parameter set into a new GUID, register internal
 * files, and set a component parameter's value or value_ex. The lookups walk the first scenario
 * with First, so an unknown parameter set id, component name or scenario throws
 * InvalidOperationException instead of returning false. An unsupported locale or uid type writes a
 * message to standard error and returns false. The new GUIDs depend on the static UuidVersion and
 * NamespaceIdForCreatingGuid, which affect every later call.
 */
using System;
using System.Linq;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Collections.ObjectModel;

namespace ScenarioParser
{
    internal static class DefinitionV3EditExtentions
    {
        // Parameterクラスのデフォルト値を持ったインスタンスを生成する
        private static DefinitionV3.Parameter CreateParameter(
            string _componentKey, string parameterKey)
        {
            // A newly added parameter is empty, has no setting tools, is not mandatory, and is
            // editable and visible. Because Is_editable is true,
            // UpdateComponentInstanceParameterValueEx accepts it straight away.
            var parameter = new DefinitionV3.Parameter
            {
                // この辺は既存Parameter追加時を参考に、
                // 増大デフォルト値を設定する(本来はツール側の責務とする予定) 
                Key = parameterKey,
                Value = "",
                Setting_tools = new Collection<DefinitionV3.Setting_tools>(),
                Is_mandatory = false,
                Is_editable = true,
                Is_visible = true,
            };
            return parameter;
        }

        // シナリオ名(表示名)更新
        internal static bool UpdateScenarioDisplayName(this DefinitionV3.Scenario_definition definition, string locale, string name)
        {
            var i18nDict = GetI18nDictRef(definition, locale);
            if (i18nDict == null)
            {
                return false;
            }

            // The indexer adds the key when it is missing and overwrites it otherwise.
            i18nDict[ScenarioDisplayNameKey] = name;
            return true;
        }

        // パラメータセット名(表示名)更新
        internal static bool UpdateScenarioParameterSetName(this DefinitionV3.Scenario_definition definition, string paramSetId, string locale, string name)
        {

            // パラメータセット参照
            var paramSet = definition.Parameter_sets.First(x => x.Id == paramSetId);

            // Only display names stored as i18n references can be edited. A missing Display_name
            // also fails here, because null does not equal "i18n".
            if (paramSet.Display_name?.Uid_type != I18nUidType)
            {
                System.Console.Error.WriteLine("Unsupported uid_type: " + paramSet.Display_name?.Uid_type);
                return false;
            }

            // i18n辞書取得
            var i18nDict = GetI18nDictRef(definition, locale);
            if (i18nDict == null)
            {
                return false;
            }

            // 置換処理
            var uidRef = paramSet.Display_name.Uid_ref;
            // Only an existing, non-null entry is replaced. A missing key is never created here.
            if (!i18nDict.ContainsKey(uidRef) || i18nDict[uidRef] == null)
            {
                return false;
            }
            i18nDict[uidRef] = name;
            return true;
        }

        // i18n dict参照キー取得
        private static string GetI18nRefKey(string uid)
        {
            // For example, uid "abc" gives "abc_display_name". CopyScenarioParameterSet uses this
            // to name the new set's entries.
            return uid + "_display_name";
        }

        // 新規GUIDの作成(再設計中)
        internal static UuidVersion UuidVersion { get; set; } = ScenarioParser.UuidVersion.Version4;
        internal static Guid NamespaceIdForCreatingGuid { get; set; } = Guid.Empty;
        private static string CreateNewGuid(string name)
        {
            // Version 4 ignores name. Version 5 passes name and the namespace to GuidCreator, so
            // the same inputs give the same id.
            switch (UuidVersion)
            {
                case ScenarioParser.UuidVersion.Version4:
                    return GuidCreator.CreateV4().ToString();
                case ScenarioParser.UuidVersion.Version5:
                    return GuidCreator.CreateV5(NamespaceIdForCreatingGuid, name).ToString();
                default:
                    throw new NotSupportedException();
            }
        }

        // パラメータセット複製(暫定)
        internal static string CopyScenarioParameterSet(this DefinitionV3.Scenario_definition definition, string srcParameterSetId)
        {
            var srcParamSet = definition.Parameter_sets.First(x => x.Id == srcParameterSetId);

            // The name for version 5 is all existing set ids joined with no separator. For
            // example, ids "a" and "b" give "ab", which changes each time a set is added.
            var oldParamSetGUIDs = string.Join("", definition.Parameter_sets.Select(x => x.Id));
            var newGuid = CreateNewGuid(oldParamSetGUIDs);

            // Both the ja and en tables are written, so both must be non-null.
            var i18nDicts = new List<IDictionary<string, object>> { definition.I18n.Ja, definition.I18n.En };
            foreach (var i18nDict in i18nDicts)
            {
                object srcI18nValue;
                i18nDict.TryGetValue(GetI18nRefKey(srcParamSet.Id), out srcI18nValue);
                // The copy's label is the source label plus "_Copy". For example, "Default"
                // becomes "Default_Copy", and a missing source label gives just "_Copy".
                i18nDict[GetI18nRefKey(newGuid)] = srcI18nValue?.ToString() + "_Copy";
            }

            // パラメータセットの複製
            definition.Parameter_sets.Add(new DefinitionV3.Parameter_sets
            {
                Id = newGuid,
                Display_name = new DefinitionV3.Display_name
                {
                    Uid_ref = GetI18nRefKey(newGuid),
                    Uid_type = I18nUidType
                }
            });

            // コンポーネント下のパラメータを複製
            var compInsts = definition.Scenarios.First().Component_instances;
            // Every component instance in the first scenario must have a set with
            // srcParameterSetId, or First throws. By then the i18n entries and the top-level set
            // have already been added.
            var targetParamSetsList = compInsts.Select(compInst => compInst.Parameter_sets);
            foreach (var paramSetsList in targetParamSetsList)
            {
                // The JSON round-trip gives the copy its own objects, so changing its id or
                // parameters leaves the source set untouched.
                var newParamSet = DeepCopy(paramSetsList.First(paramSet => paramSet.Id == srcParameterSetId));
                newParamSet.Id = newGuid; // ID変更
                paramSetsList.Add(newParamSet);
            }
            return newGuid;
        }

        internal static string AddInternalFileInfo(this DefinitionV3.Scenario_definition definition, string fileName, string entryDirPath)
        {
            // With version 5, the id comes from the combined path. The same file name in the same
            // directory then gets the same id.
            var newGuid = CreateNewGuid(Path.Combine(entryDirPath, fileName));
            definition.Internal_files.Add(
                new DefinitionV3.Internal_files
                {
                    Uid = newGuid,
                    Location = entryDirPath,
                    Name = fileName,
                });
            return newGuid;
        }


        public static bool UpdateComponentInstanceParameterValue(
            this DefinitionV3.Scenario_definition definition, string paramSetId, string componentName, string parameterKey, string value)
        {
            // コンポーネントのパラメータを取得、追加
            var parameter = GetOrCreateParameterInComponent(definition, paramSetId, componentName, parameterKey);
            if (parameter == null)
            {
                return false;
            }

            // 取得出来た場合は対象のパラメータ値を更新する
            if (parameter.Is_editable == false ||
                parameter.Value_ex != null)
            {
                return false;
            }
            parameter.Value = value;
            return true;
        }

        public static bool UpdateComponentInstanceParameterValueEx(
            this DefinitionV3.Scenario_definition definition, string paramSetId, string componentName, string parameterKey, DefinitionV3.Value_ex valueEx)
        {
            // コンポーネントのパラメータを取得、追加
            var parameter = GetOrCreateParameterInComponent(definition, paramSetId, componentName, parameterKey, true);
            if (parameter == null)
            {
                return false;
            }

            // 取得出来た場合は対象のパラメータ値を更新する
            if (parameter.Is_editable != true)
            {
                return false;
            }

            parameter.Value_ex = valueEx;
            // Value is emptied along with setting value_ex, so the parameter does not keep an old
            // plain value.
            parameter.Value = "";
            return true;
        }

        // ロケールに対応するi18n辞書を取得する
        private static IDictionary<string, object> GetI18nDictRef(DefinitionV3.Scenario_definition definition, string locale)
        {
            // Matching is case-insensitive. For example, "ja-JP" gives the Japanese table, while
            // "en-GB" gives null and a message on standard error.
            switch (locale.ToLower())
            {
                case "ja":
                case "ja-jp":
                    return definition.I18n.Ja;
                case "en":
                case "en-us":
                    return definition.I18n.En;
                default:
                    System.Console.Error.WriteLine("Unsupported locale: " + locale);
                    return null;
            }
        }

        // コンポーネントのパラメータを取得する(必要に応じて追加する)
        private static DefinitionV3.Parameter GetOrCreateParameterInComponent(
            DefinitionV3.Scenario_definition definition, string paramSetId, string componentName, string parameterKey, bool addIfNeeded = false)
        {
            var parameters = GetComponentParameters(definition, paramSetId, componentName);
            var parameter = parameters.FirstOrDefault(p => p.Key == parameterKey);
            if (parameter == null && addIfNeeded)
            {
                parameter = CreateParameter(GetComponentKey(definition, componentName), parameterKey);
                if (parameter == null)
                {
                    return null;
                }
                // The new parameter goes into that component's parameter set collection, so it
                // stays in the definition.
                parameters.Add(parameter);
            }
            return parameter;
        }

        // 指定パラメータセットのコンポーネントパラメータ一覧を取得する
        private static ICollection<DefinitionV3.Parameter> GetComponentParameters(
            DefinitionV3.Scenario_definition definition, string paramSetId, string componentName)
        {
            // Each First in the chain throws InvalidOperationException when no scenario, component
            // name or parameter set id matches.
            return definition.Scenarios.First()
                .Component_instances.First(ci => ci.Name == componentName)
                .Parameter_sets.First(ps => ps.Id == paramSetId)
                .Parameters;
        }

        // コンポーネント名からコンポーネントキーを取得する
        private static string GetComponentKey(DefinitionV3.Scenario_definition definition, string componentName)
        {
            return definition.Scenarios.First()
                .Component_instances.First(ci => ci.Name == componentName)
                .Component;
        }

        // json経由でオブジェクトを複製する
        private static T DeepCopy<T>(T srcObj)
        {
            // Only members that Json.NET serializes are carried over to the copy.
            return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(srcObj));
        }

        internal static string I18nUidType = "i18n";
        internal static string ScenarioDisplayNameKey = "scenario_display_name";

    }
}
