/*
 * Defines the parser's result codes, numbered in blocks of hundreds by kind of failure, and which
 * codes count as success.
 */
namespace ScenarioParser
{
    public static class Error
    {
        /// <summary>
        /// Customized counts as success too.
        /// </summary>
        internal static bool Succeeded(ErrorType errType)
            => errType == ErrorType.Success || errType == ErrorType.Customized;

        public enum ErrorType
        {
            Success = 0, Customized,
            InvalidArgument = 100, FileDoesNotExists, DefinitionDoesNotExists,
            LoadError = 200, SyntaxError, Empty,
            FailedToUnzip = 300,
            Unsupported = 400,
        }
    }
}
