/*
 * Header name constants. PackageAPI writes the x-functions-key and x-lic-id literals itself
 * instead of using these.
 */
namespace MileNor.Shared.Structs
{
    public struct HeaderNames
    {
        public const string AzureHeaderKeyName = "x-functions-key";
        public const string APIAuthName = "x-user-token";
        public const string APIKeyName = "x-api-key";
        public const string Authorization = "Authorization";
        public const string ApiLicKey = "x-lic-id";
    }
}
