/*
 * Public entry point for scenarios stored either as Ruby scripts (paths ending in ".rb", compared
 * case-insensitively) or as ESA files, and most methods branch on that extension. ESA paths go
 * through EsaScenarioParser to build ComponentInstance lists, and Unzipper extracts the files
 * those instances reference. Ruby paths go through CanvasScriptParser. Results are handed out as
 * ConvertibleComponentInfo objects, written as Ruby by CanvasScriptWriter, or built into ESA JSON.
 * The component definition parser given to the constructor is shared by every instance method, and
 * failures come back as false or an error code.
 */
using ComponentsParser;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ScenarioParser
{
    /// <summary>
    /// シナリオのパーサです。
    /// </summary>
    public class Parser
    {
        private ComponentsParser.Parser ComponentParser { get; set; }

        /// <summary>
        /// 定義ファイル群(コンポーネント)のパーサを指定してシナリオのパーサを初期化します。
        /// </summary>
        /// <param name="componentParser">定義ファイル群(コンポーネント)のパーサ</param>
        public Parser(ComponentsParser.Parser componentParser)
        {
            ComponentParser = componentParser;
        }

        /// <summary>
        /// ESA 内の指定されたファイルを解凍します。
        /// </summary>
        /// <param name="esaPath">解凍する ESA ファイルパス</param>
        /// <param name="contentFiles">解凍するファイル一覧</param>
        /// <param name="fileLocationDir">解凍して格納する場所</param>
        /// <returns>結果</returns>
        public static bool Unzip(string esaPath, string[] contentFiles, string fileLocationDir)
        {
            // Unzipper takes the file list first and the ESA path second, the reverse of this
            // method's parameter order.
            return Unzipper.UnzipByFileNames(contentFiles, esaPath, fileLocationDir);
        }

        /// <summary>
        /// Esa の情報を取得します
        /// </summary>
        /// <param name="esaPath">Esa のパス(*.esa)</param>
        /// <param name="cultureName">取得する表示名のカルチャ情報</param>
        /// <param name="scenarioDisplayName">esa 内に記録されているシナリオの表示名</param>
        /// <param name="inputMediaTypes">Esa 内にある入力の MediaType 一覧</param>
        /// <returns>結果</returns>
        public static bool GetDisplayInfo(string esaPath, string cultureName, out string scenarioDisplayName, out List<string> inputMediaTypes)
        {
            // Success depends only on the display name being non-null; the media type list is
            // returned as the ESA parser gives it.
            scenarioDisplayName = null;
            inputMediaTypes = new List<string>();

            var esaParser = new EsaScenarioParser(esaPath);
            scenarioDisplayName = esaParser.GetDisplayName(cultureName);
            inputMediaTypes = esaParser.GetInputMediaTypes();

            return (scenarioDisplayName != null);
        }

        /// <summary>
        /// Esaの名称一覧を取得します
        /// </summary>
        /// <param name="scenarioFilePath">Ruby/Esa のパス(*.rb/*.esa)</param>
        /// <param name="cultureName">取得する名称のカルチャ情報</param>
        /// <param name="parameterSetList">名称一覧</param>
        /// <returns>結果</returns>
        public static bool GetScenarioParameterSetList(string scenarioFilePath, string cultureName, out List<ScenarioParameterSet> parameterSetList)
        {
            if (string.IsNullOrEmpty(scenarioFilePath))
            {
                parameterSetList = null;
                return false;
            }

            // Ruby scenarios have no parameter sets, so they succeed with an empty list.
            if (IsRubyScenario(scenarioFilePath))
            {
                parameterSetList = new List<ScenarioParameterSet>(); 
                return true;
            }

            var esaParser = new EsaScenarioParser(scenarioFilePath);
            parameterSetList = esaParser.GetParameterSetList(cultureName);

            return (parameterSetList != null);
        }

        /// <summary>
        /// Esaの情報を取得します
        /// </summary>
        /// <param name="scenarioFilePath">Ruby/Esa のパス(*.rb/*.esa)</param>
        /// <param name="fileLocationBaseDir">取り込み先のディレクトリパス</param>
        /// <param name="iScenarioComponentInfos">Esa の情報</param>
        /// <returns>結果</returns>
        public bool GetScenarioComponentInfo(string scenarioFilePath, string fileLocationBaseDir, bool withUnzip, out List<IScenarioComponentInfo> iScenarioComponentInfos)
        {
            // A null parameter set id is passed through to the ESA conversion.
            return GetScenarioComponentInfo(scenarioFilePath, fileLocationBaseDir, withUnzip, null, out iScenarioComponentInfos);
        }

        /// <summary>
        /// Esaの情報を取得します
        /// </summary>
        /// <param name="scenarioFilePath">Ruby/Esa のパス(*.rb/*.esa)</param>
        /// <param name="fileLocationBaseDir">取り込み先のディレクトリパス</param>
        /// <param name="scenarioParameterSetId">シナリオのパラメータセット ID</param>
        /// <param name="iScenarioComponentInfos">Esa の情報</param>
        /// <returns>結果</returns>
        public bool GetScenarioComponentInfo(string scenarioFilePath, string fileLocationBaseDir, bool withUnzip, string scenarioParameterSetId, out List<IScenarioComponentInfo> iScenarioComponentInfos)
        {
            // The out list stays null on every failure path below.
            iScenarioComponentInfos = null;
            if (string.IsNullOrEmpty(scenarioFilePath))
            {
                return false;
            }

            IEnumerable<ConvertibleComponentInfo> convertibleComponentInfos;
            if (IsRubyScenario(scenarioFilePath))
            {
                List<CanvasComponentInstance> canvasComponentInstances;
                if (!Error.Succeeded(CanvasScriptParser.ParseRuby(scenarioFilePath, ComponentParser, out canvasComponentInstances)))
                {
                    return false;
                }

                // Select is lazy; the wrapping runs when ToList is called at the end.
                convertibleComponentInfos = canvasComponentInstances.Select(inst => new ConvertibleComponentInfo(inst));
            }
            else
            {
                var esaParser = new EsaScenarioParser(scenarioFilePath);
                List<ComponentInstance> componentInstances;
                if (!Error.Succeeded(esaParser.ConvertToComponentInstance(fileLocationBaseDir, scenarioParameterSetId, ComponentParser, out componentInstances)))
                {
                    return false;
                }
                // With withUnzip, files referenced by the instances are extracted under
                // fileLocationBaseDir; an extraction failure fails the whole call.
                if (withUnzip)
                {
                    if (!Unzipper.UnzipByComponentInstances(componentInstances, scenarioFilePath, fileLocationBaseDir))
                    {
                        return false;
                    }
                }

                convertibleComponentInfos = componentInstances.Select(inst => new ConvertibleComponentInfo(inst));
            }

            iScenarioComponentInfos = convertibleComponentInfos.Select(inst => (IScenarioComponentInfo)inst).ToList();
            return true;
        }

        /// <summary>
        /// ESA もしくは Ruby を Ruby に変換します。
        /// </summary>
        /// <param name="scenarioFilePath">変換元 Esa のパス(*.esa)もしくはオリジナル Ruby のパス(*.rb)</param>
        /// <param name="fileLocationBaseDir">変換に使う、ファイル所在ディレクトリのベースパス</param>
        /// <param name="rubyString">変換された Ruby 形式文字列</param>
        /// <returns>結果</returns>
        public bool ConvertToRuby(string scenarioFilePath, string fileLocationBaseDir, bool needMagicCommentEncodingUtf8, out string rubyString)
        {
            return ConvertToRuby(scenarioFilePath, fileLocationBaseDir, needMagicCommentEncodingUtf8, null, out rubyString);
        }

        /// <summary>
        /// Same as the overload above, but converts using the given parameter set id.
        /// </summary>
        public bool ConvertToRuby(string scenarioFilePath, string fileLocationBaseDir, bool needMagicCommentEncodingUtf8, string scenarioParameterSetId, out string rubyString)
        {
            rubyString = null;
            // Unlike GetScenarioComponentInfo, this requires the file to exist on disk.
            if (!File.Exists(scenarioFilePath))
            {
                return false;
            }

            // Any exception thrown during conversion becomes a false result.
            try
            {
                if (IsRubyScenario(scenarioFilePath))
                {
                    return ConvertRubyToRuby(scenarioFilePath, needMagicCommentEncodingUtf8, out rubyString);
                }
                else
                {
                    return ConvertEsaToRuby(scenarioFilePath, fileLocationBaseDir, needMagicCommentEncodingUtf8, scenarioParameterSetId, out rubyString);
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Ruby を ESA に変換します。
        /// </summary>
        /// <param name="scenarioFilePath">オリジナル Ruby/Esa のパス(*.rb/*.esa)</param>
        /// <param name="jsonString">変換された ESA 形式文字列</param>
        /// <returns>結果</returns>
        public int ConvertToEsa(string scenarioFilePath, out string jsonString)
        {
            jsonString = null;

            // Errors are returned as int casts of Error.ErrorType values.
            if (string.IsNullOrEmpty(scenarioFilePath))
            {
                return (int)Error.ErrorType.InvalidArgument;
            }

            if (IsRubyScenario(scenarioFilePath))
            {
                return (int)LoadFromRuby(scenarioFilePath, out jsonString);

            }
            // ESA files are loaded as they are, with no conversion step.
            return (int)new EsaScenarioParser(scenarioFilePath).Load(out jsonString);
        }

        private bool ConvertRubyToRuby(string rubyPath, bool needMagicCommentEncodingUtf8, out string rubyString)
        {
            bool isEncodingUtf8;
            var rubySrc = CanvasScriptParser.LoadRuby(rubyPath, out isEncodingUtf8);
            // The UTF-8 magic comment is added only when requested and the source does not already
            // declare UTF-8.
            var rubyScenarioWriter = new CanvasScriptWriter(needMagicCommentEncodingUtf8 && !isEncodingUtf8); // UTF-8 のマジックコメントが既にある場合は付けない
            rubyString = rubyScenarioWriter.ToScenario(rubySrc);
            return true;
        }

        private bool ConvertEsaToRuby(string esaPath, string fileLocationBaseDir, bool needMagicCommentEncodingUtf8, string scenarioParameterSetId, out string rubyString)
        {
            rubyString = null;

            var esaParser = new EsaScenarioParser(esaPath);
            List<ComponentInstance> componentInstances;
            if (!Error.Succeeded(esaParser.ConvertToComponentInstance(fileLocationBaseDir, scenarioParameterSetId, ComponentParser, out componentInstances)))
            {
                return false;
            }

            // ESA to Ruby always extracts the referenced files, unlike GetScenarioComponentInfo,
            // where extraction is optional.
            if (!Unzipper.UnzipByComponentInstances(componentInstances, esaPath, fileLocationBaseDir))
            {
                return false;
            }

            var rubyScenarioWriter = new CanvasScriptWriter(needMagicCommentEncodingUtf8);
            rubyString = rubyScenarioWriter.ToScenario(componentInstances);

            return true;
        }

        private Error.ErrorType LoadFromRuby(string rubyPath, out string jsonString)
        {
            jsonString = null;
            if (!File.Exists(rubyPath))
            {
                return Error.ErrorType.FileDoesNotExists;
            }
            try
            {
                // Customized scripts are rejected before any parsing is done.
                if (CanvasScriptParser.IsCustom(rubyPath))
                {
                    return Error.ErrorType.Customized;
                }

                List<CanvasComponentInstance> canvasComponentInstances;
                Error.ErrorType error = CanvasScriptParser.ParseRuby(rubyPath, this.ComponentParser, out canvasComponentInstances);
                if (error == Error.ErrorType.Success)
                {
                    // Fills in the parsed instances from the component definitions, passed by ref;
                    // a false result means a definition was not found.
                    if (!CanvasScriptParser.CompleteFromComponentJson(ComponentParser, ref canvasComponentInstances))
                    {
                        return Error.ErrorType.DefinitionDoesNotExists;
                    }

                    //シナリオ名はrubyのファイル名を流用する
                    jsonString = EsaScenarioBuilder.ToScenario(Path.GetFileNameWithoutExtension(rubyPath), this.ComponentParser, canvasComponentInstances);
                }
                // Returns the parse result; jsonString is set only when parsing succeeded and the
                // definitions were found.
                return error;
            }
            catch
            {
                // Any exception while checking, parsing or building is reported as LoadError.
                return Error.ErrorType.LoadError;
            }
        }

        private static bool IsRubyScenario(string scenarioFilePath)
        {
            return scenarioFilePath.EndsWith(".rb", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Generic版のGetInOutMediaTypesメソッドです
        /// </summary>
        /// <param name="esaPath">Esaのパス</param>
        /// <param name="inputMediaTypes">入力データ一覧</param>
        /// <param name="outputMediaTypes">出力データ一覧</param>
        /// <returns></returns>
        public static bool GetInOutMediaTypes(string esaPath, out List<string> inputMediaTypes, out List<string> outputMediaTypes)
        {
            inputMediaTypes = new List<string>();
            outputMediaTypes = new List<string>();

            var esaParser = new EsaScenarioParser(esaPath);
            inputMediaTypes = esaParser.GetInputMediaTypes();
            outputMediaTypes = esaParser.GetOutputMediaTypes();

            // True only when both lists are non-null and non-empty.
            return inputMediaTypes?.Any() == true && outputMediaTypes?.Any() == true;
        }
    }
}
