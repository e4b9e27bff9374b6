/*
 * Reads a Ruby scenario script line by line and turns it into a list of component instances with
 * their parameters, sub-processes and data links. ParseRuby first uses IsCustom, which compares
 * against a timestamp stored in a companion .adc file, to decide whether the script is parsed at
 * all. It then requires the session-open and config lines before anything else. Each later line is
 * classified by fixed text patterns, and the small Get* helpers pull quoted literals out of it
 * through GetValue. A Process block opened by a Process add line is tracked across lines until its
 * closing brace. CompleteFromComponentJson uses the NeedToOutput flags ParseRuby leaves, filling
 * output keys of instances that no line reads from.
 */
using ComponentsParser;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace ScenarioParser
{
    internal static class CanvasScriptParser
    {
        /// <summary>
        /// Separators are matched with their surrounding spaces, so an assignment written without
        /// spaces around = is not recognised as one.
        /// </summary>
        private const string _symbolEqual = " = ";
        private const string _symbolArrow = " => ";
        private const string _symbolSingleQuote = "'";
        private const string _symbolDoubleQuote = "\"";
        /// <summary>
        /// Matched as `&lt;name&gt; = session.create_component(`; everything before it on the line
        /// becomes the instance name.
        /// </summary>
        private const string _createComponentKey = _symbolEqual + "session.create_component(";
        /// <summary>
        /// Matches `['Process'].add ` with single quotes only; the quoted literal after it names
        /// the sub-process.
        /// </summary>
        private const string _processAddKey = "[" + _symbolSingleQuote + "Process" + _symbolSingleQuote + "].add ";
        /// <summary>
        /// An execute line is recognised only when this text ends the trimmed line.
        /// </summary>
        private const string _executeKey = ".execute";

        static CanvasScriptParser()
        {
            // On .NET, the ANSI code pages (1252, 932...) need the code-page provider.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        /// <summary>
        /// Returns true when the script must be treated as hand-customised: there is no .adc file
        /// beside it, there is no RBLastWriteTime entry under Scenario, or the stored time differs
        /// from the file's current local last-write time.
        /// </summary>
        internal static bool IsCustom(string rubyPath)
        {
            var adcPath = Path.Combine(Path.GetDirectoryName(rubyPath), Path.GetFileNameWithoutExtension(rubyPath) + ".adc");
            if (!File.Exists(adcPath))
            {
                // Old scenario. Need to customize.
                return true;
            }
            var rbLastWriteTime = IniFile.GetValue(adcPath, "Scenario", "RBLastWriteTime");
            if (string.IsNullOrEmpty(rbLastWriteTime))
            {
                // Something wrong. Need to customize.
                return true;
            }
            var info = new FileInfo(rubyPath);
            var lastWriteTime = info.LastWriteTime;
            // Builds year/MM/dd-HH:mm:ss with every field zero-padded except the year; the
            // comparison is exact text, so any difference, even one second, yields true.
            var now = lastWriteTime.Year + "/" + lastWriteTime.Month.ToString("00") + "/" + lastWriteTime.Day.ToString("00") + "-" + lastWriteTime.Hour.ToString("00") + ":" + lastWriteTime.Minute.ToString("00") + ":" + lastWriteTime.Second.ToString("00");
            if (rbLastWriteTime != now)
            {
                // Ruby file was updated line editting. Need to customize.
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// isEncodingUtf8 tells the caller whether the UTF-8 branch was taken; otherwise the text
        /// is decoded with the current thread culture's ANSI code page.
        /// </summary>
        internal static string LoadRuby(string rubyPath, out bool isEncodingUtf8)
        {
            isEncodingUtf8 = false;
            if (IsIncludeEncodingUtf8(rubyPath))
            {
                isEncodingUtf8 = true;
                return File.ReadAllText(rubyPath, Encoding.UTF8);
            }
            else
            {
                return File.ReadAllText(rubyPath, Encoding.GetEncoding(Thread.CurrentThread.CurrentCulture.TextInfo.ANSICodePage));
            }
        }

        /// <summary>
        /// Only the first line is inspected, as a Ruby magic comment: it must start with # and
        /// contain coding: followed somewhere by UTF-8, ignoring case. An empty file or an empty
        /// first line gives false.
        /// </summary>
        private static bool IsIncludeEncodingUtf8(string rubyPath)
        {
            var firstLine = File.ReadLines(rubyPath).FirstOrDefault();
            if (string.IsNullOrEmpty(firstLine))
            {
                return false;
            }
            var reEncodeUTF8 = @"^#.*coding:.*UTF-8.*";
            return Regex.Match(firstLine, reEncodeUTF8, RegexOptions.IgnoreCase).Success;
        }

        /// <summary>
        /// Returns a status and always hands back a non-null list; when a line inside the loop
        /// fails, the list keeps the instances created before that line.
        /// </summary>
        public static Error.ErrorType ParseRuby(string rubyPath, ComponentsParser.Parser componentParser, out List<CanvasComponentInstance> canvasComponentInstances)
        {
            canvasComponentInstances = new List<CanvasComponentInstance>();

            if (!File.Exists(rubyPath))
            {
                return Error.ErrorType.FileDoesNotExists;
            }

            if (IsCustom(rubyPath))
            {
                // A customised script is not parsed; a single placeholder instance named
                // CustomComponent, with an empty component, is returned in its place.
                var canvasComponentInstance = new CanvasComponentInstance("CustomComponent", "");
                canvasComponentInstances.Add(canvasComponentInstance);
                return Error.ErrorType.Customized;
            }

            if (componentParser == null || !componentParser.IsLoaded)
            {
                return Error.ErrorType.DefinitionDoesNotExists;
            }

            // Instances by name, used to resolve the left-hand name of every later line and the
            // right-hand source of connections.
            var ret = new Dictionary<string, CanvasComponentInstance>();

            // Distinct config inputs in first-seen order; a name's position here becomes its index
            // in ScenarioInputKeysToIndex.
            var configInputFiles = new List<string>();

            var sessionName = "";
            var configName = "";
            var reportName = "";
            
            // Non-null while inside a Process block; lines up to the closing brace go into its
            // Parameters instead of the instance's.
            CanvasSubComponentInstance inputCustomParameters = null;

            var lines = File.ReadAllLines(rubyPath, IsIncludeEncodingUtf8(rubyPath) ? Encoding.UTF8 : Encoding.GetEncoding(Thread.CurrentThread.CurrentCulture.TextInfo.ANSICodePage));
            for (int i = 0; i < lines.Length; i++)
            {
                // An empty trim-character array makes TrimStart strip white space, so indentation
                // is ignored while the exact-match checks below still see trailing spaces.
                var trimedLine = lines[i].TrimStart(new char[] { });
                if (string.IsNullOrEmpty(trimedLine))
                {
                    continue;
                }
                else if (trimedLine.StartsWith("#") || trimedLine.StartsWith("require "))
                {
                    continue;
                }
                else
                {
                    // The session-open line must precede every other significant line; anything
                    // before it is a syntax error.
                    if (trimedLine == "CANVAS::Session.open do |session|")
                    {
                        sessionName = "session";
                        continue;
                    }
                    else if (string.IsNullOrEmpty(sessionName))
                    {
                        // Session.open line was not found.
                        return Error.ErrorType.SyntaxError;
                    }

                    // Likewise, the config line must come before any other significant line after
                    // the session line.
                    if (trimedLine == "config = session.parse_config(ARGV[0])")
                    {
                        configName = "config";
                        continue;
                    }
                    else if (string.IsNullOrEmpty(configName))
                    {
                        // Parse config line was not found.
                        return Error.ErrorType.SyntaxError;
                    }

                    if (trimedLine == "session.shared_workdir = config['shared_workdir']")
                    {
                        continue;
                    }

                    var idx = -1;

                    // Is create line?
                    idx = trimedLine.IndexOf(_createComponentKey);
                    if (idx != -1)
                    {
                        // For `x = session.create_component('comp')` the name is x and the
                        // component comp; a name repeated by a second create line makes
                        // Dictionary.Add throw.
                        var instanceName = trimedLine.Substring(0, idx);

                        idx += _createComponentKey.Length;
                        var component = GetValue(trimedLine, idx);
                        if (string.IsNullOrEmpty(component))
                        {
                            return Error.ErrorType.SyntaxError;
                        }

                        // NeedToOutput starts true and is cleared once some later line reads from
                        // this instance.
                        var canvasCompInst = new CanvasComponentInstance(instanceName, component)
                        {
                            NeedToOutput = true,
                            CheckerSetting = ""
                        };
                        canvasComponentInstances.Add(canvasCompInst);

                        ret.Add(canvasCompInst.Name, canvasCompInst);

                        continue;
                    }

                    // Is execute line?
                    idx = trimedLine.IndexOf(_executeKey);
                    // IndexOf finds the first occurrence, so the line is skipped only when that
                    // first .execute ends the line.
                    if (idx != -1 && trimedLine.Length - _executeKey.Length == idx)
                    {
                        continue;
                    }
                    else if (trimedLine.Contains(@".copy_result_to("))
                    {
                        continue;
                    }
                    else if (trimedLine == @"end")
                    {
                        continue;
                    }

                    // Is report line?
                    if (trimedLine == @"report = CANVAS::Plugin::Report.new(session)")
                    {
                        reportName = "report";
                        continue;
                    }
                    else if (!string.IsNullOrEmpty(reportName) && trimedLine.StartsWith(reportName + "."))
                    {
                        continue;
                    }

                    // Input parameter
                    if (inputCustomParameters != null)
                    {
                        // Inside a Process block each line needs a quoted key before ` = ` or ` =>
                        // `. A repeated key makes Dictionary.Add throw, and the value is null when
                        // no quoted right side exists.
                        if(trimedLine == "}")
                        {
                            inputCustomParameters = null;
                        }
                        else
                        {
                            var left = GetLeftValue(trimedLine);
                            if(string.IsNullOrEmpty(left))
                            { 
                                return Error.ErrorType.Unsupported;
                            } 
                            var right = GetRightValue(trimedLine);
                            inputCustomParameters.Parameters.Add(left, right);
                        }

                        continue;
                    }

                    // Every remaining line must start with a created instance name followed by [,
                    // as in `x['key'] = ...`.
                    var instName = GetLeftName(trimedLine);
                    if (string.IsNullOrEmpty(instName) || !ret.ContainsKey(instName))
                    {
                        return Error.ErrorType.SyntaxError;
                    }

                    var currentInst = ret[instName];

                    // Is "Process" instance?
                    var processName = GetProcessName(trimedLine);
                    if (!string.IsNullOrEmpty(processName))
                    {
                        // Sub-process names are numbered per process within this instance: a
                        // second `['Process'].add 'p'` on x yields p-2.
                        var cnt = currentInst.SubProcesses.Count(subInfo => subInfo.SubProcess == processName);
                        inputCustomParameters = new CanvasSubComponentInstance(processName + "-" + (cnt + 1), processName);
                        currentInst.SubProcesses.Add(inputCustomParameters);
                        continue;
                    }

                    // parameter input.
                    if (!trimedLine.Contains(_symbolEqual))
                    {
                        return Error.ErrorType.Unsupported;
                    }

                    // The right side decides the line kind. `x['k'] = 'v'` has no [ after ` = `
                    // and is a parameter, while `x['in'] = y['out']` names a source instance y.
                    var rightCanvasCompInstName = GetRightName(trimedLine);
                    if (string.IsNullOrEmpty(rightCanvasCompInstName))
                    {
                        var key = GetLeftValue(trimedLine);
                        if (string.IsNullOrEmpty(key))
                        {
                            // Set error. Need to use customized ruby.
                            return Error.ErrorType.Unsupported;
                        }
                        var value = GetRightValue(trimedLine);

                        // For the enfchecker component, keys not declared for it in the component
                        // definitions are collected as key=value lines in CheckerSetting instead
                        // of Parameters.
                        if (IsCheckerSettings(currentInst.Component, key, componentParser))
                        {
                            currentInst.CheckerSetting += key + "=" + value + "\n";
                        }
                        else
                        {
                            currentInst.Parameters.Add(key, value);
                        }

                        continue;
                    }

                    // For `x['in'] = y['out']` this is out: GetValue opens at the first quote
                    // after ` = ` and closes at the line's last quote of that kind.
                    var outputKey = GetRightValue(trimedLine);

                    if (rightCanvasCompInstName == configName)
                    {
                        if (string.IsNullOrEmpty(outputKey))
                        {
                            return Error.ErrorType.SyntaxError;
                        }
                        // Config sources are limited to keys starting with inputfile; a repeated
                        // key is recorded once.
                        if (!outputKey.StartsWith("inputfile"))
                        {
                            return Error.ErrorType.Unsupported;
                        }
                        if (!configInputFiles.Contains(outputKey))
                        {
                            configInputFiles.Add(outputKey);
                        }
                    }
                    else
                    {
                        if (!ret.ContainsKey(rightCanvasCompInstName))
                        {
                            return Error.ErrorType.SyntaxError;
                        }
                        var outputCanvasCompInst = ret[rightCanvasCompInstName];
                        // Links both instances both ways, and the source no longer needs its own
                        // output because this instance consumes it.
                        currentInst.PrevNames.Add(rightCanvasCompInstName);
                        outputCanvasCompInst.NextNames.Add(instName);
                        outputCanvasCompInst.NeedToOutput = false;
                        // When the definition gives an output key for the source component, it
                        // overrides the key written in the script.
                        if (componentParser.GetOutputKey(outputCanvasCompInst.Component, out string outputKeyFromJson))
                        {
                            outputKey = outputKeyFromJson;
                        }
                        outputCanvasCompInst.OutputKey = outputKey;
                    }

                    var inputKey = GetLeftValue(trimedLine);
                    if (string.IsNullOrEmpty(inputKey))
                    {
                        return Error.ErrorType.Unsupported;
                    }
                    // The input record keeps the left key, the source name (config or an instance)
                    // and the resolved output key.
                    currentInst.InputInfos.Add(new ScenarioInputInfo(inputKey, rightCanvasCompInstName, outputKey));

                    continue;
                }
            }

            // A Process block still open at the end of the file is a syntax error.
            if (inputCustomParameters != null)
            {
                return Error.ErrorType.SyntaxError;
            }

            if (!canvasComponentInstances.Any())
            {
                // Set error. Main should not be empty.
                return Error.ErrorType.Empty;
            }

            foreach (var compInst in ret.Values)
            {
                // Maps each input key whose ValueKey equals a collected config name to that name's
                // position. An input matched to inputfile2, when inputfile1 was seen first, maps
                // to 1. Two matching inputs sharing a key in one instance make ToDictionary throw.
                compInst.ScenarioInputKeysToIndex = configInputFiles.SelectMany((inputName, index) => compInst.InputInfos.Where(inputInfo => inputInfo.ValueKey == inputName).Select(inputInfo => new { Key = inputInfo.Key, index = index })).ToDictionary(x => x.Key, x => x.index);
            }

            return Error.ErrorType.Success;
        }

        /// <summary>
        /// Only enfchecker keys can be checker settings, and only those the component definition
        /// does not list as parameters.
        /// </summary>
        private static bool IsCheckerSettings(string component, string key, ComponentsParser.Parser componentParser)
        {
            if (component != "enfchecker") 
            { 
                return false; 
            }
            return !componentParser.IsParameterExists(component, key);
        }

        /// <summary>
        /// Fills OutputKey from the component definition for every instance still flagged
        /// NeedToOutput. It returns false at the first component without a defined output key, and
        /// instances before it stay updated. The list itself is never replaced despite ref.
        /// </summary>
        public static bool CompleteFromComponentJson(ComponentsParser.Parser componentParser, ref List<CanvasComponentInstance> canvasComponentInstances)
        {
            if (componentParser == null || !componentParser.IsLoaded)
            {
                return false;
            }

            foreach (var canvasCompInst in canvasComponentInstances.Where(canvasCompInst => canvasCompInst.NeedToOutput == true))
            {
                if (!componentParser.GetOutputKey(canvasCompInst.Component, out string outputKeyFromJson))
                {
                    // Set error. Couldn't find "OutputKey" in json file.
                    return false;
                }
                canvasCompInst.OutputKey = outputKeyFromJson;
            }

            return true;
        }

        /// <summary>
        /// Text before the first [, e.g. x for `x['k'] = 'v'`; null when the line has no [.
        /// </summary>
        private static string GetLeftName(string trimedLine)
        {
            var hasKey = trimedLine.IndexOf("[");
            if (hasKey == -1)
            {
                return null;
            }
            return trimedLine.Substring(0, hasKey);
        }

        /// <summary>
        /// The key is the quoted literal left of the first ` = `, or of ` =&gt; ` when there is no
        /// ` = `. It is null when neither separator or no quoted literal is present.
        /// </summary>
        private static string GetLeftValue(string trimedLine)
        {
            var end = trimedLine.IndexOf(_symbolEqual);
            if (end == -1)
            {
                end = trimedLine.IndexOf(_symbolArrow);
            }
            if (end == -1)
            {
                return null;
            }
            return GetValue(trimedLine.Substring(0, end), 0);
        }

        /// <summary>
        /// Text between ` = ` and the next [, e.g. y for `x['in'] = y['out']`; null when the right
        /// side holds no [, which marks a plain literal.
        /// </summary>
        private static string GetRightName(string trimedLine)
        {
            var start = trimedLine.IndexOf(_symbolEqual);
            if (start == -1)
            {
                return null;
            }
            start += _symbolEqual.Length;
            if (start >= trimedLine.Length)
            {
                return null;
            }
            var end = trimedLine.IndexOf("[", start);
            if (end == -1)
            {
                return null;
            }
            return trimedLine.Substring(start, end - start);
        }

        /// <summary>
        /// Starts GetValue at the separator so the first quote after it opens the value; with
        /// neither separator, the -1 start makes GetValue return null.
        /// </summary>
        private static string GetRightValue(string trimedLine)
        {
            var iStartPos = trimedLine.IndexOf(_symbolEqual);
            if (iStartPos == -1)
            {
                 iStartPos = trimedLine.IndexOf(_symbolArrow);
            }
            return GetValue(trimedLine, iStartPos);
        }

        private static string GetProcessName(string trimedLine)
        {
            var iStartPos = trimedLine.IndexOf(_processAddKey);
            if (iStartPos == -1)
            {
                return null;
            }
            iStartPos += _processAddKey.Length;
            return GetValue(trimedLine, iStartPos);
        }

        /// <summary>
        /// The opening quote is whichever of the first single or double quote at or after iStartPos
        /// comes earlier. The closing quote is the last occurrence of that same quote anywhere in
        /// the line, so inner escaped quotes stay inside: `'it\'s'` yields it's after unescaping.
        /// The result is null when there is no quote, nothing follows the opening quote, or the
        /// content is empty.
        /// </summary>
        private static string GetValue(string trimedLine, int iStartPos)
        {
            int iSinglequoatePos;
            int iDoublequoatePos;
            string quoat;
            if(iStartPos < 0)
            {
                return null;
            }
            if(iStartPos >= trimedLine.Length)
            {
                return null;
            } 
            iSinglequoatePos = trimedLine.IndexOf(_symbolSingleQuote, iStartPos);
            iDoublequoatePos = trimedLine.IndexOf(_symbolDoubleQuote, iStartPos);
            if (iSinglequoatePos == -1)
            { 
                iStartPos = iDoublequoatePos;
                quoat = _symbolDoubleQuote;
            }
            else
            {
                if (iDoublequoatePos == -1)
                { 
                    iStartPos = iSinglequoatePos;
                    quoat = _symbolSingleQuote;
                }
                else
                {
                    if (iSinglequoatePos < iDoublequoatePos)
                    {
                        iStartPos = iSinglequoatePos;
                        quoat = _symbolSingleQuote;
                    }
                    else
                    {
                        iStartPos = iDoublequoatePos;
                        quoat = _symbolDoubleQuote;
                    }
                }
            }
            if (iStartPos == -1)
            {
                return null;
            }
            iStartPos += 1;
            if(iStartPos >= trimedLine.Length)
            {
                return null;
            } 
            var iEndPos = trimedLine.LastIndexOf(quoat);
            if(iEndPos == -1 || iStartPos >= iEndPos)
            {
                return null;
            }
            return ParseSingleQuotedStringLiteral(trimedLine.Substring(iStartPos, iEndPos - iStartPos));
        }

        /// <summary>
        /// Undoes Ruby single-quoted escapes, doubled backslashes first and then \' to ', so
        /// `C:\\dir` becomes `C:\dir`. The same rules are applied to double-quoted values as well.
        /// </summary>
        private static string ParseSingleQuotedStringLiteral(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }
            value = value.Replace("\\\\", "\\");
            value = value.Replace("\\'", "'");
            return value;
        }
    }

    /// <summary>
    /// Sub-process entry created by a Process add line; its own Parameters dictionary is filled
    /// from the lines of that block.
    /// </summary>
    internal class CanvasSubComponentInstance : ScenarioSubComponentInfo
    {
        public override Dictionary<string, string> Parameters { get; } = new Dictionary<string, string>();

        public CanvasSubComponentInstance(string name, string subProcess)
            : base(name, subProcess)
        {
        }
    }
}
