using System;
using System.Globalization;
using System.IO;

namespace ScenarioParser
{
    /// <summary>
    /// Resolves one value of a parameter's value_ex: an internal file of the ESA, extracted into fileLocationDir.
    /// </summary>
    class ValueExResolver
    {
        Definition Definition { get; }
        string ValueExType { get; }
        string UidType { get; }
        string UidRef { get; }
        string FileLocationDir { get; }

        ValueExResolver(Definition definition, string valueExType, string uidType, string uidRef, string fileLocationDir)
        {
            Definition = definition;
            ValueExType = valueExType;
            UidType = uidType;
            UidRef = uidRef;
            FileLocationDir = fileLocationDir;
        }

        public static ValueExResolver Create(Definition definition, string valueExType, string uidType, string uidRef, CultureInfo culture, string fileLocationDir)
        {
            return new ValueExResolver(definition, valueExType, uidType, uidRef, fileLocationDir);
        }

        /// <summary>
        /// Gives the parameter's value in the script: the folder itself for type "folder", else the extracted file.
        /// </summary>
        /// <param name="internalFilePath">the file's path inside the ESA, to extract into fileLocationDir</param>
        public string Resolve(out string internalFilePath)
        {
            if (UidType != "internal_files")
            {
                throw new NotSupportedException("Unsupported uid_type: " + UidType);
            }
            internalFilePath = Definition.GetInternalFilePath(UidRef);
            if (ValueExType == "folder")
            {
                return FileLocationDir;
            }
            return Path.Combine(FileLocationDir, Path.GetFileName(internalFilePath));
        }
    }
}
