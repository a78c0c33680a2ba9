/*
 * Contract for saving, reading and removing credentials and serialized identity cookies, all keyed
 * by a string target, plus a remember-me status check for a target.
 */
namespace MileNor.Core.Interfaces
{
    /// <summary>
    /// The three outcomes that EvaluateRememberMePersistence returns for a target.
    /// </summary>
    public enum RememberMePersistStatus
    {
        Working,
        FailedRecently,
        Blocked,
    }

    public interface ICredentialService
    {
        Credential GetCredentials(string target);
        /// <summary>
        /// Try pattern: the bool reports success, and the name comes back through the out
        /// parameter.
        /// </summary>
        bool TryGetUsername(string target, out string username);
        bool RemoveCredentials(string target);
        bool SaveCredentials(string target, Credential credential);

        // Identity-cookie persistence
        void SaveIdentityCookies(string target, string cookiesJson);
        string GetIdentityCookies(string target);
        void RemoveIdentityCookies(string target);

        RememberMePersistStatus EvaluateRememberMePersistence(string target);
    }
}
