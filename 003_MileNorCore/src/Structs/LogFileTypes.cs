/*
 * Log file type codes as ints, starting at 1 rather than 0.
 */
namespace MileNor.Core.Structs
{
    public struct LogFileTypes
    {
        public const int JALRITECLog = 1;
        public const int AdxLog = 2;
        public const int Settings = 3;
        public const int Template = 4;
        public const int PlayBookFile = 5;
        public const int UserFiles = 6;
    }
}
