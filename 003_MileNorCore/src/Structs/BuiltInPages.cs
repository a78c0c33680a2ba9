/*
 * String constants that name the built-in pages, where each value is the same as its field name.
 */
namespace MileNor.Core.Structs
{
    public class BuiltInPages
    {
        public const string FirstTimePage = "FirstTimePage";
        public const string GetStartedPage = "GetStartedPage";
        public const string ErrorPage = "ErrorPage";
        public const string InstallPage = "InstallPage";
        public const string PackagesPage = "PackagesPage";
        public const string ActivateSuccessPage = "ActivateSuccessPage";
        public const string ConfigurationCompletePage = "ConfigurationCompletePage";
    }
}
