using System.Collections.Generic;
using MileNor.Core.Enums;

namespace MileNor.Core.Models.Licensing
{
    /// <summary>
    /// The licence that the licence server grants a machine; it is kept (encoded) in the add-in's
    /// licence file.
    /// </summary>
    public class MachineLicense
    {
        public string Key { get; set; }
        public int DaysToExpire { get; set; }
        public bool IsTrial { get; set; }
        public bool IsMonthly { get; set; }
        public bool IsBetaTester { get; set; }
        public bool EnableDownloads { get; set; }
        public bool CheckForNewVersion { get; set; }
        public Dictionary<ExtensionTypes, bool> Extensions { get; set; }
    }

    /// <summary>
    /// A licence key together with the machine that holds it.
    /// </summary>
    public class MachineKey
    {
        public string Key { get; set; }
        public string MachineName { get; set; }
    }

    /// <summary>
    /// The user and machine details sent to activate a licence.
    /// </summary>
    public class RegisterMachine
    {
        public string Email { get; set; }
        public string Password { get; set; }
        public string MachineEmail { get; set; }
        public string MachineName { get; set; }
        public string Platform { get; set; }
        public string Username { get; set; }
        public int ProductId { get; set; }
    }

    /// <summary>
    /// The server's answer to a licence check: whether it passed, why not, and the licence.
    /// </summary>
    public class MachineResult
    {
        public bool IsSuccessful { get; set; }
        public string ResultDescription { get; set; }
        public MachineLicense License { get; set; }
    }

    /// <summary>
    /// The user a licence is registered to.
    /// </summary>
    public class LicenseUser
    {
        public string Email { get; set; }
    }

    /// <summary>
    /// The user's account with the product, shown by My Account.
    /// </summary>
    public class ProductAccountUser
    {
        public string Email { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
    }
}
