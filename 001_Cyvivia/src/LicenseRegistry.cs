/*
 * Reads license values, and reads or writes trial evaluation data, in the Windows registry under a
 * company\product key. License lookups search the current user's Software key, then the local
 * machine's SOFTWARE key, then on 64-bit processes its Wow6432Node view. A lookup can remember the
 * first location that answered so related values come from the same place; ReadLicense clears that
 * memory when done. Evaluation data is a 13-byte record stored as a Base64 string only under the
 * current user, and it is cached in _evaluationData between reads, writes and expiration updates.
 */
using System;
using System.Collections.Generic;

internal struct LicenseRegistry
{
    private const string SoftwareName  = "Software";
    private const string UsersSoftware = @"SOFTWARE";
    private const string Wow6432Node   = @"SOFTWARE\Wow6432Node";

    private const string LicenseName = "License";
    private const string LicenseKeyName = "LicenseKey";
    private const string LicenseOwnerName = "LicenseOwner";
    private const string LicenseTypeName = "LicenseType";
    private const string EvaluationData = "EvaluationData";

    /// <summary>
    /// Record layout: byte 0 is version, byte 1 is major, bytes 2-3 are minor with the high byte
    /// first, then dates start at 4, 7 and 10. The 13-byte total leaves three bytes per date.
    /// </summary>
    private const int FileDatePosition       = 4;
    private const int ExecutionTimePosition  = 7;
    private const int ExpirationDatePosition = 10;

    private const int LicenseLength = 13;


    /// <summary>
    /// Location remembered by GetLicenseRegistryValue; while both fields are set, every lookup goes
    /// only there.
    /// </summary>
    private object _licenseRegistryKey;
    private string _licenseRegistrySubKey;

    private string _companyName;
    private string _productName;
    /// <summary>
    /// Last record read or successfully written; TryUpdateExpiration edits it in place and saves it
    /// back.
    /// </summary>
    private byte[] _evaluationData;

    public LicenseRegistry(string companyName, string productName)
    {
        _companyName = companyName;
        _productName = productName;
        _licenseRegistryKey = null;
        _licenseRegistrySubKey = null;

        _evaluationData = null;
    }

    /// <summary>
    /// Fills license with owner, type and key, in that order, only when a key is found; otherwise
    /// the array passed in is left untouched. Owner or type may be null inside the array.
    /// </summary>
    public void ReadLicense(ref string[] license)
    {
        // If the License value is not defined but the LicenseOwner is,
        // then the LicenseKey value is read instead of License.
        string licenseKey   = GetLicenseRegistryValue(LicenseName, useCurrentUser: true, useLocalMachine: true, saveUsedRegistryKey: true);
        // The License read above may already have fixed the location, so the owner is looked up
        // only there. For example, a License under the local machine means an owner under the
        // current user is ignored.
        string licenseOwner = GetLicenseRegistryValue(LicenseOwnerName, useCurrentUser: true, useLocalMachine: true, saveUsedRegistryKey: true);

        if (string.IsNullOrEmpty(licenseKey) && !string.IsNullOrEmpty(licenseOwner))
            licenseKey = GetLicenseRegistryValue(LicenseKeyName, useCurrentUser: true, useLocalMachine: true, saveUsedRegistryKey: false);


        if (!string.IsNullOrEmpty(licenseKey))
        {
            string licenseType = GetLicenseRegistryValue(LicenseTypeName, useCurrentUser: true, useLocalMachine: true, saveUsedRegistryKey: true);

            license = new string[3];
            license[0] = licenseOwner;
            license[1] = licenseType;
            license[2] = licenseKey;
        }

        // Clearing the remembered location lets later calls such as HasLicenseKey search all
        // places again.
        _licenseRegistryKey = null;
        _licenseRegistrySubKey = null;
    }

    // This method will always try to read evaluation data from current user - so values will not be optained from local machine (if there are some)
    public bool TryReadEvaluation(out int version, out int major, out int minor, out DateTime fileDate, out DateTime executionTime, out DateTime expirationDate)
    {
        // Base64 decoding in GetTrialData runs before the try block below, so a FormatException
        // from it reaches the caller.
        _evaluationData = GetTrialData();

        if (_evaluationData == null || _evaluationData.Length != LicenseLength)
        {
            // Evaluation data was saved with a different length - in this case the current trial data is invalid and will be ignored
            version = 0;
            major = 0;
            minor = 0;
            fileDate = DateTime.MinValue;
            executionTime = DateTime.MinValue;
            expirationDate = DateTime.MinValue;
            return false;
        }

        try
        {
            version = _evaluationData[0];
            major   = _evaluationData[1];
            // Minor is two bytes, high byte first: bytes 0x01 and 0x2C give (1 << 8) | 44 = 300.
            minor   = (_evaluationData[2] << 8) | _evaluationData[3];

            // error is shared by ref across the three date reads, so a problem in any one of them
            // makes the method return false even though all outputs are assigned.
            bool error = false;
            fileDate       = LicenseHelper.ReadDateTime(_evaluationData, FileDatePosition,       false, ref error);
            executionTime  = LicenseHelper.ReadDateTime(_evaluationData, ExecutionTimePosition,  true,  ref error);
            expirationDate = LicenseHelper.ReadDateTime(_evaluationData, ExpirationDatePosition, false, ref error);

            return !error;
        }
        catch (Exception)
        {
            version = 0;
            major = 0;
            minor = 0;
            fileDate = DateTime.MinValue;
            executionTime = DateTime.MinValue;
            expirationDate = DateTime.MinValue;

            return false;
        }
    }

    // This method will always save evaluation data to current user registry key
    public bool TryWriteEvaluationForVersion(Version version, DateTime fileDate, DateTime executionTime, DateTime expirationDate)
    {
        return TryWriteEvaluationData(version.Major, version.Minor, version.Build, fileDate, executionTime, expirationDate);
    }

    /// <summary>
    /// Each value is clamped to the width of its field before packing. Version 300 is stored as
    /// 255, a minor of -5 as 0, and minor 300 as the bytes 0x01, 0x2C.
    /// </summary>
    public bool TryWriteEvaluationData(int version, int major, int minor, DateTime fileDate, DateTime executionTime, DateTime expirationDate)
    {
        var licenseBytes = new List<byte>();

        if (version > 255) version = 255;
        if (version < 0) version = 0;

        if (major > 255) major = 255;
        if (major < 0) major = 0;

        if (minor > 65535) minor = 65535;
        if (minor < 0) minor = 0;

        licenseBytes.Add((byte)version);
        licenseBytes.Add((byte)major);
        licenseBytes.Add((byte)(minor >> 8));
        licenseBytes.Add((byte)(minor & 0xFF));

        licenseBytes.AddRange(LicenseHelper.DateTimeToBytes(fileDate));
        licenseBytes.AddRange(LicenseHelper.DateTimeToBytes(executionTime));
        licenseBytes.AddRange(LicenseHelper.DateTimeToBytes(expirationDate));

        byte[] licenseBytesArray = licenseBytes.ToArray(); // convert List<byte> to byte[]

        bool success = SaveTrialData(licenseBytesArray);

        // The cache is replaced only after the registry write succeeded, so a failed save keeps
        // the previous record.
        if (success)
            _evaluationData = licenseBytesArray;

        return success;
    }

    /// <summary>
    /// Changes just the expiration date, keeping the version and the other two dates from the
    /// stored record.
    /// </summary>
    public bool TryUpdateExpiration(DateTime expirationDate)
    {
        // In case that _evaluationData is still empty, read trial data
        if (_evaluationData == null)
            _evaluationData = GetTrialData();

        // When loading evaluation data is not succesfull, then _evaluationData is null.
        // In this case we can only call TryWriteEvaluationData with default data (version 1 and so on).
        if (_evaluationData == null)
            return TryWriteEvaluationData(1, 0, 0, DateTime.MinValue, DateTime.MinValue, expirationDate);
        

        // Update ExpirationDate part in _evaluationData
        byte[] currentYear = LicenseHelper.DateTimeToBytes(expirationDate);

        // Only bytes 10 to 12 are overwritten; the rest of the cached record is saved unchanged.
        _evaluationData[ExpirationDatePosition]     = currentYear[0];
        _evaluationData[ExpirationDatePosition + 1] = currentYear[1];
        _evaluationData[ExpirationDatePosition + 2] = currentYear[2];


        // And save the entire data back to registry
        return SaveTrialData(_evaluationData); 
    }

    /// <summary>
    /// Checks the LicenseKey value in all locations unless one is still remembered, and never
    /// remembers one itself.
    /// </summary>
    public bool HasLicenseKey()
    {
        string licenseKey = GetLicenseRegistryValue(LicenseKeyName, useCurrentUser: true, useLocalMachine: true, saveUsedRegistryKey: false);
        return !string.IsNullOrEmpty(licenseKey);
    }

    /// <summary>
    /// Reads only from the current user's Software\company\product key, and returns null when the
    /// value is missing or not a string.
    /// </summary>
    private byte[] GetTrialData()
    {
        string stringData = GetRegistryValue(Microsoft.Win32.Registry.CurrentUser, SoftwareName, EvaluationData);
        if (stringData != null)
        {
            byte[] trialData = Convert.FromBase64String(stringData);
            return trialData;
        }

        return null;
    }

    private bool SaveTrialData(byte[] trialData)
    {
        string stringData = Convert.ToBase64String(trialData);

        // Same key path that GetTrialData reads, built here directly under the current user hive.
        string keyName = @"Software\" + _companyName + @"\" + _productName;

        bool success = false;
        Microsoft.Win32.RegistryKey registryKey = null;

        try
        {
            // The key is opened writable first and created only if missing. Any registry failure
            // is swallowed and reported as false.
            registryKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(keyName, true);
            if (registryKey == null)
                registryKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(keyName);


            if (registryKey != null)
            {
                registryKey.SetValue(LicenseRegistry.EvaluationData, stringData);
                success = true;
            }
        }
        catch (Exception)
        {
        }
        finally
        {
            if (registryKey != null)
            {
                registryKey.Dispose();
                registryKey = null;
            }
        }

        return success;
    }

    /// <summary>
    /// Without a remembered location, the order is current user, then local machine, then the
    /// Wow6432Node view on 64-bit processes. A null result means none of them had a string value of
    /// that name.
    /// </summary>
    private string GetLicenseRegistryValue(string registryValueName, bool useCurrentUser, bool useLocalMachine, bool saveUsedRegistryKey)
    {
        string registryValue = null;

        if (_licenseRegistryKey != null && _licenseRegistrySubKey != null)
        {
            registryValue = GetRegistryValue((Microsoft.Win32.RegistryKey)_licenseRegistryKey, _licenseRegistrySubKey, registryValueName);
        }
        else
        {
            // First check in current user
            if (useCurrentUser)
            {
                registryValue = GetRegistryValue(Microsoft.Win32.Registry.CurrentUser, SoftwareName, registryValueName);

                if (registryValue != null && saveUsedRegistryKey)
                {
                    _licenseRegistryKey    = Microsoft.Win32.Registry.CurrentUser;
                    _licenseRegistrySubKey = SoftwareName;
                }
            }

            // In case that license is not defined in current user, check in LocalMachine
            if (registryValue == null && useLocalMachine)
            {
                registryValue = GetRegistryValue(Microsoft.Win32.Registry.LocalMachine, UsersSoftware, registryValueName);

                if (registryValue != null)
                {
                    if (saveUsedRegistryKey)
                    {
                        _licenseRegistryKey = Microsoft.Win32.Registry.LocalMachine;
                        _licenseRegistrySubKey = UsersSoftware;
                    }
                }
                else if (System.Environment.Is64BitProcess)
                {
                    registryValue = GetRegistryValue(Microsoft.Win32.Registry.LocalMachine, Wow6432Node, registryValueName);

                    if (registryValue != null && saveUsedRegistryKey)
                    {
                        _licenseRegistryKey    = Microsoft.Win32.Registry.LocalMachine;
                        _licenseRegistrySubKey = Wow6432Node;
                    }
                }
            }
        }

        return registryValue;
    }

    private string GetRegistryValue(Microsoft.Win32.RegistryKey baseRegistryKey, string subKey, string registryValueName)
    {
        string registryValue = null;
        // For example, subKey SOFTWARE with company A and product B opens SOFTWARE\A\B under
        // baseRegistryKey.
        string keyName       = subKey + @"\" + _companyName + @"\" + _productName;

        Microsoft.Win32.RegistryKey registryKey = null;

        try
        {
            // Opened read-only; exceptions such as denied access are swallowed and yield null,
            // like a missing value.
            registryKey = baseRegistryKey.OpenSubKey(keyName, writable: false);

            if (registryKey != null)
            {
                registryValue = registryKey.GetValue(registryValueName) as string; // returns null if there is no such name
            }
        }
        catch (Exception)
        {
        }
        finally
        {
            if (registryKey != null)
            {
                registryKey.Dispose();
                registryKey = null;
            }
        }

        return registryValue;
    }
}
