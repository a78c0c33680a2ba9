/*
 * Contract for the licensing server: deactivating a machine key, activating a registered machine,
 * and try-getting the license, licensed user, account type and product account user.
 */
using MileNor.Core.Models.Licensing;
using System.Threading.Tasks;

namespace MileNor.Core.Interfaces
{
    public interface ILicensingAPI
    {
        /// <summary>
        /// The only asynchronous member; each of the others reports success as a bool and returns
        /// its data through an out parameter.
        /// </summary>
        Task Deactivate(MachineKey toDeactivate);
        bool TryActivateMachine(RegisterMachine machine, out MachineLicense machineLicense);
        bool TryGetLicense(MachineKey toGet, out MachineResult machineLicense);
        bool TryGetLicensedUser(MachineKey toGet, out LicenseUser user);
        /// <summary>
        /// Looks up by email rather than machine key, and reports through the out flag whether the
        /// account is legacy.
        /// </summary>
        bool TryGetAccountType(string email, out bool isLegacy);
        bool TryGetUserAccount(MachineKey toGet, out ProductAccountUser accountUser);
    }
}
