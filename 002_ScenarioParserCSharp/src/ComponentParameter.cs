/*
 * Holds one read-only component parameter: a group, a key and a value, plus optional extra values
 * and an extract directory name. The Is* properties classify the parameter by comparing Key with
 * the special names in ParameterKey.
 */
using System.Collections.Generic;

namespace ScenarioParser
{
    internal class ComponentParameter
    {
        public string GroupId { get; }
        public string Key { get; }
        public string Value { get; }
        public List<string> AdditionalValues { get; }
        public string ExtractDirectoryName { get; }

        /// <summary>
        /// This overload leaves ExtractDirectoryName null.
        /// </summary>
        public ComponentParameter(string groupId, string key, string value)
        {
            GroupId = groupId;
            Key = key;
            Value = value;
            AdditionalValues = new List<string>();
        }

        public ComponentParameter(string groupId, string key, string value, List<string> additionalValues, string extractDirectoryName)
        {
            GroupId = groupId;
            Key = key;
            Value = value;
            // A null list is replaced with an empty one, so AdditionalValues is never null; a
            // given list is kept by reference, so the caller's later changes show here.
            if (additionalValues == null)
            {
                AdditionalValues = new List<string>();
            }
            else
            {
                AdditionalValues = additionalValues;
            }
            ExtractDirectoryName = extractDirectoryName;
        }

        public bool IsCustomEnvironmentVariables
        {
            get { return (Key == ParameterKey.CustomEnvironmentVariables); }
        }

        public bool IsCustomParameters
        {
            get { return (Key == ParameterKey.CustomParameters); }
        }

        public bool IsCadVersion
        {
            get { return (Key == ParameterKey.CadVersion); }
        }

        public bool IsCheckerSettingText
        {
            get { return (Key == ParameterKey.CheckerSettingText); }
        }

        /// <summary>
        /// Public static fields rather than constants, so the Is* checks compare against whatever
        /// these hold at call time.
        /// </summary>
        public static class ParameterKey
        {
            public static string CustomEnvironmentVariables = "custom_environment_variables";
            public static string CustomParameters = "custom_parameters";
            public static string CadVersion = "CADVersion";
            public static string CheckerSettingText = "checker_setting_text";
        }
    }
}
