/*
 * Adapts a version 2 scenario_definition to the Definition base as a read-only view of its first
 * scenario. GetComponentInstances builds a ComponentInstance for each component instance, sharing
 * one connection list across them and giving each its own group id. That group id is also passed
 * to every parameter of the instance and to its internal and sub component instances. Parameters
 * go through ConvertToComponentParameter, which hands value_ex entries to ValueExResolver together
 * with this wrapper. Every editing or serializing member throws NotSupportedException.
 */
using ComponentsParser;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace ScenarioParser
{
    internal class DefinitionV2Wrapper : Definition
    {
        // Version2.0のScenario_definition
        private DefinitionV2.Scenario_definition Definition { get; }

        /// <summary>
        /// The constructor is private, so Create is the only way in, and it returns null rather
        /// than a wrapper when given a null definition.
        /// </summary>
        private DefinitionV2Wrapper(DefinitionV2.Scenario_definition definition)
        {
            Definition = definition;
        }

        public static DefinitionV2Wrapper Create(DefinitionV2.Scenario_definition definition)
        {
            if (definition == null)
            {
                return null;
            }

            return new DefinitionV2Wrapper(definition);
        }

        // 先頭の一つめの脚本を取得する
        private DefinitionV2.Scenarios Scenario => Definition.Scenarios?.FirstOrDefault();

        // 脚本が空かどうか(コンポーネント更新用)
        public override bool IsEmpty =>
            Scenario == null ||
            Scenario.Component_instances == null ||
            !Scenario.Component_instances.Any();

        // 脚本で使用されているインプットの媒体タイプリスト
        public override List<string> InputMediaTypes
        {
            get
            {
                if (Scenario?.Scenario_inputs == null)
                {
                    return new List<string>();
                }
                else
                {
                    // Entries with a null media type are dropped. Duplicates and input order are
                    // kept.
                    return Scenario.Scenario_inputs.Where(input => input.Media_type != null).Select(input => input.Media_type).ToList();
                }
            }
        }

        // 脚本で使用されているアウトプットの媒体タイプリスト
        public override List<string> OutputMediaTypes
        {
            get
            {
                if (Scenario?.Scenario_outputs == null)
                {
                    return new List<string>();
                }
                else
                {
                    return Scenario.Scenario_outputs.Where(output => output.Media_type != null).Select(output => output.Media_type).ToList();
                }
            }
        }

        // 脚本の表示名を取得する
        public override string GetDisplayName(string cultureName)
        {
            if (Scenario?.Display_name != null)
            {
                // Returns null when the scenario has no display name or when ResolveUidRef does
                // not succeed for the given culture name.
                if (ResolveUidRef(Scenario.Display_name.Uid_type, Scenario.Display_name.Uid_ref, cultureName, out var displayName))
                {
                    return displayName;
                }
            }
            return null;
        }

        // 脚本からコンポーネント一覧を取得する
        public override Error.ErrorType GetComponentInstances(ComponentsParser.Parser componentParser, CultureInfo culture, string fileLocationBaseDir, string selectedParameterSetId, out List<ComponentInstance> componentInstances)
        {
            // The out list is never null. Each early return hands back an empty list with Success.
            componentInstances = new List<ComponentInstance>();
            if (Scenario?.Component_instances == null)
            {
                return Error.ErrorType.Success;
            }
            var connections = GetConnections();
            // With no connections the result is Success with an empty list, even when the scenario
            // declares component instances.
            if (!connections.Any())
            {
                return Error.ErrorType.Success;
            }

            foreach (var instance in Scenario.Component_instances)
            {

                // A fresh group id is made for each top-level instance. Its parameters, internal
                // instances and sub instances all carry that same id, which ties them together.
                var groupId = GetUniqueId();

                // The same connections list goes to every instance, while the scenario input names
                // are rebuilt for each one.
                var componentInstance = new ComponentInstance(instance.Id, instance.Name, instance.Component, connections, GetScenarioInputNames(), groupId, componentParser);

                // パラメータを格納
                if (instance.Parameters != null)
                {
                    foreach (var parameter in instance.Parameters)
                    {
                        // The extraction subdirectory is the plain concatenation of names. For
                        // example, instance "Cam" with key "file" gives "Camfile" beneath
                        // fileLocationBaseDir.
                        var extractDirectoryName = instance.Name + parameter.Key;
                        var componentParameter = ConvertToComponentParameter(parameter, groupId, culture, fileLocationBaseDir, extractDirectoryName);
                        componentInstance.ComponentParameters.Add(componentParameter);
                    }
                }

                // 内部コンポーネント情報を格納
                if (instance.Internal_component_instances != null)
                {
                    foreach (var internalInstance in instance.Internal_component_instances)
                    {

                        var internalComponentInstance = new InternalComponentInstance(groupId, internalInstance.Name, internalInstance.Component);

                        // 内部コンポーネントパラメータを格納
                        if (internalInstance.Parameters != null)
                        {
                            // パラメータ有りの場合は定義の正当性を確認する
                            if (!ScenarioParser.Definition.IsValidComponent(internalComponentInstance.Component, componentParser))
                            {
                                // Returning here stops the whole build. Instances added to
                                // componentInstances before this one stay in the list, and the
                                // current one is left out.
                                return Error.ErrorType.DefinitionDoesNotExists;
                            }

                            foreach (var parameter in internalInstance.Parameters)
                            {
                                // The three names are joined with no separator. For example,
                                // "Cam", "Int" and "path" give "CamIntpath".
                                var extractDirectoryName = instance.Name + internalInstance.Name + parameter.Key;

                                var componentParameter = ConvertToComponentParameter(parameter, groupId, culture, fileLocationBaseDir, extractDirectoryName);
                                internalComponentInstance.ComponentParameters.Add(componentParameter);
                            }
                        }
                        componentInstance.InternalComponentInstances.Add(internalComponentInstance);
                    }
                }

                // サブコンポーネント情報を格納
                if (instance.Sub_component_instances != null)
                {
                    foreach (var subInstance in instance.Sub_component_instances)
                    {

                        var subComponentInstance = new SubComponentInstance(groupId, subInstance.Name, subInstance.Sub_process);

                        // サブコンポーネントパラメータを格納
                        if (subInstance.Parameters != null)
                        {
                            foreach (var parameter in subInstance.Parameters)
                            {
                                var extractDirectoryName = instance.Name + subInstance.Name + parameter.Key;

                                var componentParameter = ConvertToComponentParameter(parameter, groupId, culture, fileLocationBaseDir, extractDirectoryName);
                                subComponentInstance.ComponentParameters.Add(componentParameter);
                            }
                        }
                        componentInstance.SubComponentInstances.Add(subComponentInstance);
                    }
                }

                // コンポーネントインスタンスを格納
                componentInstances.Add(componentInstance);
            }
            return Error.ErrorType.Success;
        }

        // ファイルパスを取得する
        public override string GetInternalFilePath(string uidRef)
        {
            // Looks up the entry by exact Uid match and takes the first one found. A missing
            // internal_files list gives null.
            var internalFileInfo = Definition.Internal_files?.FirstOrDefault(internalFile => internalFile.Uid == uidRef);

            if (internalFileInfo == null)
            {
                return null;
            }
            else if (string.IsNullOrEmpty(internalFileInfo.Name))
            {
                // An entry without a file name resolves to null, whatever its location is.
                return null;
            }
            else if (string.IsNullOrEmpty(internalFileInfo.Location))
            {
                // With no location, the bare file name is returned as a relative path.
                return internalFileInfo.Name;
            }
            else
            {
                return Path.Combine(internalFileInfo.Location, internalFileInfo.Name);
            }
        }

        // 多言語文字列を取得する
        public override string GetI18nValue(CultureInfo culture, string uidRef)
        {
            // Only the two-letter language code is compared. For example, "ja-JP" gives "ja" and
            // reads the Japanese table, while "fr-FR" gives "fr" and falls back to English.
            var cultureName = culture.TwoLetterISOLanguageName;
            object value = null;
            switch (cultureName)
            {
                case "ja":
                    Definition.I18n?.Ja?.TryGetValue(uidRef, out value);
                    break;
                case "en":
                default:
                    Definition.I18n?.En?.TryGetValue(uidRef, out value);
                    break;
            }

            // The result is null when the table or key is missing, or when the stored value is not
            // a string.
            return value as string;
        }

        // 脚本に設定されているコネクションの一覧を取得する
        private List<ScenarioConnection> GetConnections()
        {
            if (Scenario?.Connections == null)
            {
                return new List<ScenarioConnection>();
            }
            else
            {
                // Source and Target of each connection are dereferenced with no null check.
                // Connection order is kept.
                return Scenario.Connections.Select(conn =>
                     new ScenarioConnection(conn.Source.Type, conn.Source.Name, conn.Source.Io, conn.Target.Type, conn.Target.Name, conn.Target.Io))
                     .ToList();
            }
        }

        // 脚本に設定されている脚本インプットの一覧の名称を取得する
        private List<string> GetScenarioInputNames()
        {
            if (Scenario?.Scenario_inputs == null)
            {
                return new List<string>();
            }
            else
            {
                return Scenario.Scenario_inputs.Select(input => input.Name).ToList();
            }
        }

        /// <summary>
        /// パラメータオブジェクト(Definetion)をコンポーネントモデル(ComponentsParser)へ変換する
        /// </summary>
        /// <param name="parameter">パラメータオブジェクト</param>
        /// <param name="culture">文化情報</param>
        /// <param name="fileLocationBaseDir">ファイル展開場所ベースのパス</param>
        /// <param name="groupId">ユニークID、value_exの場合のみ使用</param>
        /// <returns>コンポーネントモデル</returns>
        private ComponentParameter ConvertToComponentParameter(DefinitionV2.Parameter parameter, string groupId, CultureInfo culture, string fileLocationBaseDir, string extractDirectoryName)
        {
            // valueを指定している場合はそのまま返す
            if (!string.IsNullOrEmpty(parameter.Value) || parameter.Value_ex?.Values == null)
            {
                return new ComponentParameter(groupId, parameter.Key, parameter.Value);
            }

            // value_exを指定している場合はValueExの中身を取得し返す
            string textValue = null;
            var valuesList = new List<string>();
            // Every value of this parameter is resolved against the same directory, which is the
            // base directory joined with extractDirectoryName.
            string fileLocationDir = Path.Combine(fileLocationBaseDir, extractDirectoryName);

            // 始めのパラメータ値のみを格納し、残りはリストに格納する
            bool isFirst = true;
            foreach (var value in parameter.Value_ex.Values)
            {
                // Uidからパラメータ値をValueExクラスを生成し、値を取得する
                string textVal = ValueExResolver.Create(this, parameter.Value_ex.Type, value.Uid_type, value.Uid_ref, culture, fileLocationDir)
                                        .Resolve(out string val);

                // 一つ目(メインパラメータ値の格納)
                if (isFirst)
                {
                    // Only the first entry's text becomes the main value. With values A and B,
                    // textValue is A's text and valuesList holds both A's and B's val.
                    textValue = textVal;
                    isFirst = false;
                }

                // リストに格納
                valuesList.Add(val);
            }

            // An empty Values collection gives a null text value and an empty list.
            return new ComponentParameter(groupId, parameter.Key, textValue, valuesList, extractDirectoryName);
        }

        public override string ToJson()
        {
            // The version 2 format is read-only here. This method and all the update, copy and add
            // members below throw instead of editing.
            throw new NotSupportedException();
        }

        public override bool UpdateScenarioDisplayName(string locale, string name)
        {
            throw new NotSupportedException();
        }

        public override bool UpdateScenarioParameterSetName(string parameterSetId, string locale, string name)
        {
            throw new NotSupportedException();
        }

        public override string CopyScenarioParameterSet(string srcParameterSetId)
        {
            throw new NotSupportedException();
        }
        public override string AddInternalFileInfo(string fileName, string entryDirPath)
        {
            throw new NotSupportedException();
        }

        public override bool UpdateComponentInstanceParameterValue(string paramSetId, string componentName, string parameterKey, string value)
        {
            throw new NotSupportedException();
        }

        public override bool UpdateComponentInstanceParameterValueEx(string paramSetId, string componentName, string parameterKey, string valueType, (string, string)[] values)
        {
            throw new NotSupportedException();
        }
    }
}
