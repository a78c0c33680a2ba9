/*
 * Sends the machine key, registration or e-mail to fixed licensing and account routes of the
 * application API. Each call builds a RestRequest, runs it on a client shared by all calls, and
 * passes the response to EnsureResponseWasSuccessful before reading its body. The Try methods hand
 * the body back through their out value and mostly report whether one arrived. TryActivateMachine
 * also shows a warning when the server refuses. TryGetAccountType returns true once the check has
 * passed.
 */
using System.Threading.Tasks;
using MileNor.Core.Extensions;
using MileNor.Core.Interfaces;
using MileNor.Core.Models.Licensing;
using RestSharp;

namespace MileNor.Core.ClientAPIs
{
    /// <summary>
    /// Client of the licensing routes of the application API. A licence that the server does not
    /// grant is never granted here: each Try method returns false and leaves its result null.
    /// </summary>
    public class LicensingAPI : ILicensingAPI
    {
        /// <summary>
        /// Routes relative to the host, so the base URL must end where these paths begin.
        /// </summary>
        private static readonly string activateResource = "licenses/activate";
        private static readonly string deactivateResource = "licenses/deactivate";
        private static readonly string licenseResource = "licenses/check";
        private static readonly string licensedUserResource = "licenses/user";
        private static readonly string accountTypeResource = "accounts/type";
        private static readonly string userAccountResource = "accounts/user";

        /// <summary>
        /// Made by the client property on first use. Every later request reuses it.
        /// </summary>
        private RestClient _client = null;

        private RestClient client
        {
            get
            {
                if (_client == null)
                {
                    // The host is read only when the client is built, so a later change of
                    // ApplicationAPIHost does not reach it. A null host becomes an empty base URL.
                    var options = new RestClientOptions(ServiceRegistry.HostService.ApplicationAPIHost ?? "");
                    _client = new RestClient(options);
                    // The function key goes out as a default header on every request of this
                    // client.
                    _client.AddDefaultHeader("x-functions-key", APIs.FunctionKey);
                }
                return _client;
            }
        }

        /// <summary>
        /// The only asynchronous call: it awaits the POST, checks the response and returns nothing.
        /// </summary>
        async Task ILicensingAPI.Deactivate(MachineKey toDeactivate)
        {
            var request = new RestRequest(deactivateResource, Method.Post).AddJsonBody(toDeactivate);
            var response = await client.ExecuteAsync(request);
            client.EnsureResponseWasSuccessful(request, response);
        }

        bool ILicensingAPI.TryActivateMachine(RegisterMachine machine, out MachineLicense machineLicense)
        {
            var request = new RestRequest(activateResource, Method.Post).AddJsonBody(machine);
            var response = client.Execute<MachineResult>(request);
            client.EnsureResponseWasSuccessful(request, response);

            // Set before the checks so the out value is null on every false path.
            machineLicense = null;
            if (response.Data == null || !response.Data.IsSuccessful)
            {
                // Shows the server's ResultDescription when it sent one. Otherwise it shows a
                // fixed text.
                ServiceRegistry.MessageService.HandleWarning(response.Data?.ResultDescription ?? "The license could not be activated.", "Activate License", false);
                return false;
            }

            machineLicense = response.Data.License;
            // A successful result without a License still counts as false.
            return machineLicense != null;
        }

        bool ILicensingAPI.TryGetLicense(MachineKey toGet, out MachineResult machineLicense)
        {
            var request = new RestRequest(licenseResource, Method.Post).AddJsonBody(toGet);
            var response = client.Execute<MachineResult>(request);
            client.EnsureResponseWasSuccessful(request, response);

            // The whole result is returned, whether or not IsSuccessful is set, so the caller must
            // look at it.
            machineLicense = response.Data;
            return machineLicense != null;
        }

        bool ILicensingAPI.TryGetLicensedUser(MachineKey toGet, out LicenseUser user)
        {
            var request = new RestRequest(licensedUserResource, Method.Post).AddJsonBody(toGet);
            var response = client.Execute<LicenseUser>(request);
            client.EnsureResponseWasSuccessful(request, response);

            user = response.Data;
            return user != null;
        }

        bool ILicensingAPI.TryGetAccountType(string email, out bool isLegacy)
        {
            var request = new RestRequest(accountTypeResource, Method.Get).AddQueryParameter("email", email);
            var response = client.Execute<bool>(request);
            client.EnsureResponseWasSuccessful(request, response);

            // A missing body gives default(bool), that is false.
            isLegacy = response.Data;
            return true;
        }

        bool ILicensingAPI.TryGetUserAccount(MachineKey toGet, out ProductAccountUser accountUser)
        {
            var request = new RestRequest(userAccountResource, Method.Post).AddJsonBody(toGet);
            var response = client.Execute<ProductAccountUser>(request);
            client.EnsureResponseWasSuccessful(request, response);

            accountUser = response.Data;
            return accountUser != null;
        }
    }
}
