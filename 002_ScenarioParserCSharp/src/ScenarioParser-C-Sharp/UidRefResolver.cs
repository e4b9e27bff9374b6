using System;
using System.Globalization;

namespace ScenarioParser
{
    /// <summary>
    /// Resolves a uid_ref of the scenario: an i18n text in the given culture, or the path of an internal file in the ESA.
    /// </summary>
    class UidRefResolver
    {
        Definition Definition { get; }
        string UidType { get; }
        string UidRef { get; }
        string CultureName { get; }

        UidRefResolver(Definition definition, string uidType, string uidRef, string cultureName)
        {
            Definition = definition;
            UidType = uidType;
            UidRef = uidRef;
            CultureName = cultureName;
        }

        public static UidRefResolver Create(Definition definition, string uidType, string uidRef, string cultureName)
        {
            return new UidRefResolver(definition, uidType, uidRef, cultureName);
        }

        public string Resolve()
        {
            switch (UidType)
            {
                case "i18n":
                    return Definition.GetI18nValue(new CultureInfo(CultureName), UidRef);
                case "internal_files":
                    return Definition.GetInternalFilePath(UidRef);
                default:
                    throw new NotSupportedException("Unsupported uid_type: " + UidType);
            }
        }
    }
}
