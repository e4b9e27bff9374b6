/*
 * Loads a component definition JSON file into one shared instance and answers lookups against it
 * by component key. Callers get the instance from GetInstance, call Load (or ReLoad to force a
 * reread), then query it. Each query passes its result through an out parameter and returns false
 * when nothing is loaded or the lookup finds no match. Load holds a lock while it replaces the
 * definition, but the queries read it without that lock.
 */
using Newtonsoft.Json;
using System.IO;
using System.Linq;

namespace ComponentsParser
{
    public sealed class Parser
    {
        #region singleton
        /// <summary>
        /// Created eagerly by the static initializer; the private constructor keeps this the only
        /// instance.
        /// </summary>
        private static Parser _parserInstance = new Parser();

        public static Parser GetInstance()
        {
            return _parserInstance;
        }
        #endregion

        #region member value

        // js定義値
        private Component_definition ComponentDefinition { get; set; }

        #endregion
        private readonly object loadLock = new object(); // 同時ロード防止用ロック
        private Parser() { }

        #region method

        // 状態
        public bool IsLoaded => ComponentDefinition != null;
        public bool Load(string jsonPath, bool reload = false)
        {
            lock (loadLock) // 1つのスレッドのみ処理を許す
            {
                // When a definition is already loaded and no reload is asked for, this returns
                // true without checking jsonPath at all.
                if (!reload && ComponentDefinition != null)
                {
                    return true; // 既にロード済みでリロード指示がなければスキップ
                }

                // This early return, and the ones below, leave any earlier definition in place, so
                // a failed ReLoad keeps serving the old data and IsLoaded stays true.
                if (string.IsNullOrEmpty(jsonPath))
                {
                    return false;
                }

                if (File.Exists(jsonPath) == false)
                {
                    return false;
                }

                try
                {
                    var jsonFile = File.ReadAllText(jsonPath);
                    // The field is assigned only after deserialization succeeds, so a read error
                    // or a missing required property leaves the previous definition untouched.
                    ComponentDefinition = JsonConvert.DeserializeObject<Component_definition>(jsonFile);
                    return true;
                }
                catch
                {
                    return false;
                }
            }
        }

        // ReLoadメソッド、最初に一度だけ実行するのは処理時間にかかわるので、
        // 外部から呼び出してもらうことに。
        public bool ReLoad(string jsonPath)
        {
            return Load(jsonPath, true);
        }

        // セクション名取得
        public bool GetSectionName(string keyName, out string sectionName)
        {
            sectionName = null;

            if (ComponentDefinition == null)
                return false;

            // The first component whose key matches by exact, case-sensitive comparison wins;
            // later duplicates are ignored.
            var component = ComponentDefinition.Components.FirstOrDefault(comp => comp.Key == keyName);
            if (component == null)
                return false;

            sectionName = component.Parameter_section;
            // A component with an empty section name still yields false.
            return string.IsNullOrEmpty(sectionName) == false;


        }

        // パラメータキーの定義があるか
        public bool IsParameterExists(string keyName, string paramKey)
        {
            // The null-conditional chain turns an unloaded definition or an unknown component key
            // into a null result instead of an exception.
            var paramDef = ComponentDefinition?.Components.FirstOrDefault(comp => comp.Key == keyName)?
                .Parameter_definitions.FirstOrDefault(def => def.Key == paramKey);

            if (paramDef == null)
                return false;
            else
                return true;
        }
        // このパラメーターは必須か？
        public bool GetMandatory(string keyName, string paramKey, out bool isMandatory)
        {
            isMandatory = false;

            var paramDef = ComponentDefinition?.Components.FirstOrDefault(comp => comp.Key == keyName)?
                .Parameter_definitions.FirstOrDefault(def => def.Key == paramKey);

            if (paramDef != null)
                isMandatory = paramDef.Is_mandatory;

            // The return value only says whether the parameter was found; when it is false,
            // isMandatory is just the default false.
            return paramDef != null;
        }

        // サブプロセス内のパラメーターが必須か？
        public bool GetSubProcessMandatory(string keyName, string subProcessKey, string paramKey, out bool isMandatory)
        {
            isMandatory = false;

            // The lookup goes from component to sub process to parameter, and a miss at any level
            // yields false.
            var paramDef = ComponentDefinition?.Components.FirstOrDefault(comp => comp.Key == keyName)?
                .Sub_processes.FirstOrDefault(sub => sub.Key == subProcessKey)?
                .Parameter_definitions.FirstOrDefault(def => def.Key == paramKey);

            if (paramDef != null)
                isMandatory = paramDef.Is_mandatory;

            return paramDef != null;
        }

        // コンポーネント出力キー
        public bool GetOutputKey(string keyName, out string outputKey)
        {
            outputKey = null;

            // Only the first output is used, so for outputs [a, b] the result is "a".
            var output = ComponentDefinition?.Components.FirstOrDefault(comp => comp.Key == keyName)?
                .Outputs.FirstOrDefault();

            if (output == null)
                return false;

            outputKey = output.Key;
            return string.IsNullOrEmpty(outputKey) == false;
        }

        // コンポーネントの入力メディアタイプ
        public bool GetInputMediaType(string keyName, out string mediaType)
        {
            mediaType = null;

            // As with outputs, only the first input's media type is reported.
            var input = ComponentDefinition?.Components.FirstOrDefault(comp => comp.Key == keyName)?
                .Inputs.FirstOrDefault();

            if (input == null)
                return false;

            mediaType = input.Media_type;
            return string.IsNullOrEmpty(mediaType) == false;
        }

        // コンポーネントの出力メディアタイプ
        public bool GetOutputMediaType(string keyName, out string mediaType)
        {
            mediaType = null;

            var output = ComponentDefinition?.Components.FirstOrDefault(comp => comp.Key == keyName)?
                .Outputs.FirstOrDefault();

            if (output == null)
                return false;

            mediaType = output.Media_type;
            return string.IsNullOrEmpty(mediaType) == false;
        }


        public bool GetExtensions(string mediaTypeName, out string[] extensions)
        {
            extensions = null;

            // Media types are matched by name rather than by component key.
            var mediaTypes = ComponentDefinition?.Media_types.FirstOrDefault(types => types.Name == mediaTypeName);
            if (mediaTypes == null || mediaTypes.Extensions == null)
                return false;

            // ToArray gives the caller a new array, so changing it does not alter the loaded
            // definition.
            extensions = mediaTypes.Extensions.ToArray();
            return extensions != null;

        }

        #endregion
    }
}
