/*
 * Reads, saves and removes sign-ins and identity cookies in the Windows credential store through
 * CredentialManager, and tracks how saving goes. Every save passes through Save, which counts
 * failures. EvaluateRememberMePersistence turns that count and the last result into Working,
 * FailedRecently or Blocked.
 */
using System;
using System.Net;
using AdysTech.CredentialManager;
using MileNor.Core.Interfaces;

namespace MileNor.Core.Services
{
    /// <summary>
    /// Keeps sign-ins (and a service's identity cookies, under the target's ".cookies" entry) in
    /// the Windows credential store. A store that keeps refusing to save turns "remember me" off:
    /// one failure reads FailedRecently, three read Blocked.
    /// </summary>
    public class CredentialService : ICredentialService
    {
        private const string CookiesSuffix = ".cookies";
        private const int BlockedAfterFailures = 3;
        private int _failedSaves;
        private bool _lastSaveFailed;

        /// <summary>
        /// Null when nothing is stored under the target; otherwise the stored name and password are
        /// copied into the app's Credential.
        /// </summary>
        Credential ICredentialService.GetCredentials(string target)
        {
            var stored = CredentialManager.GetCredentials(target);
            return stored == null ? null : new Credential(stored.UserName, stored.Password);
        }

        bool ICredentialService.TryGetUsername(string target, out string username)
        {
            username = CredentialManager.GetCredentials(target)?.UserName;
            return !string.IsNullOrEmpty(username);
        }

        bool ICredentialService.RemoveCredentials(string target)
        {
            return CredentialManager.RemoveCredentials(target);
        }

        bool ICredentialService.SaveCredentials(string target, Credential credential)
        {
            return Save(target, new NetworkCredential(credential.Username, credential.Password));
        }

        /// <summary>
        /// The cookies JSON goes in as the password of a separate entry, so target "svc" keeps them
        /// under "svc.cookies" with "svc" as its user name, and the sign-in entry is left alone.
        /// </summary>
        void ICredentialService.SaveIdentityCookies(string target, string cookiesJson)
        {
            Save(target + CookiesSuffix, new NetworkCredential(target, cookiesJson));
        }

        string ICredentialService.GetIdentityCookies(string target)
        {
            return CredentialManager.GetCredentials(target + CookiesSuffix)?.Password;
        }

        void ICredentialService.RemoveIdentityCookies(string target)
        {
            CredentialManager.RemoveCredentials(target + CookiesSuffix);
        }

        RememberMePersistStatus ICredentialService.EvaluateRememberMePersistence(string target)
        {
            // Nothing here resets _failedSaves, so after three failed saves the status stays
            // Blocked even if later saves work; below that, only the last save decides.
            if (_failedSaves >= BlockedAfterFailures) return RememberMePersistStatus.Blocked;
            return _lastSaveFailed ? RememberMePersistStatus.FailedRecently : RememberMePersistStatus.Working;
        }

        private bool Save(string target, NetworkCredential credential)
        {
            bool saved;
            try
            {
                saved = CredentialManager.SaveCredentials(target, credential);
            }
            catch (Exception)
            {
                // A thrown error counts as a failed save, so callers get false instead of the
                // exception.
                saved = false;
            }
            _lastSaveFailed = !saved;
            if (!saved) _failedSaves++;
            return saved;
        }
    }
}
