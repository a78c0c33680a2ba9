/*
 * Holds fixed status text for a package user import row: either New, or one of four reasons why
 * the row is not new.
 */
namespace MileNor.Integrations.Core.Helpers
{
    public static class PackageUserImportStatus
    {
        public const string New = "New";
        public const string AlreadyExists = "Already exists";
        public const string DuplicateInFile = "Duplicate in file";
        public const string InvalidEmail = "Invalid email";
        public const string MissingName = "Missing name";
    }
}
