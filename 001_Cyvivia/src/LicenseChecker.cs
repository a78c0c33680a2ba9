using System;
using System.IO;
using System.Reflection;

/// <summary>
/// The library's licence state, verified once per process through ReaderRegistry. This build
/// verifies no licence key, so a key found in the registry is reported as not valid. Without a key
/// the evaluation record decides: a running trial allows evaluation use (the drawing gets the
/// evaluation mark), an expired trial refuses, and with no record the start-trial dialog offers to
/// begin a trial.
/// </summary>
internal class LicenseChecker
{
    private const string CompanyName = "Cyvivia";
    private const int TrialDays = 60;

    public static readonly LicenseChecker Current = new LicenseChecker();

    public bool IsChecked { get; private set; }

    public bool IsValid { get; private set; }

    public bool IsEvaluation { get; private set; }

    public void Verify()
    {
        IsChecked = true;
        IsValid = false;
        IsEvaluation = false;

        var registry = new LicenseRegistry(CompanyName, ProductInfo.ProductName);
        string[] license = null;
        registry.ReadLicense(ref license);
        if (license != null)
        {
            LicenseDialogs.ShowError(ProductInfo.ProductName + " license is not valid.", false);
            return;
        }

        int version, major, minor;
        DateTime fileDate, executionTime, expirationDate;
        if (!registry.TryReadEvaluation(out version, out major, out minor, out fileDate, out executionTime, out expirationDate))
        {
            LicenseDialogs.ShowStartTrial(null, StartTrial, TrialDays);
            return;
        }

        if (DateTime.Now.Date > expirationDate.Date)
        {
            LicenseDialogs.ShowTrialExpired(false);
            return;
        }

        IsValid = true;
        IsEvaluation = true;

        // The expiry warning starts two weeks before the end, as the dialog's colouring expects.
        if ((expirationDate - DateTime.Now).TotalDays < 14)
            LicenseDialogs.ShowTrialExpiryDate(expirationDate);
    }

    /// <summary>
    /// The start-trial dialog's OK action: records a trial that ends TrialDays from today.
    /// </summary>
    private void StartTrial()
    {
        Assembly assembly = typeof(LicenseChecker).Assembly;
        DateTime now = DateTime.Now;
        var registry = new LicenseRegistry(CompanyName, ProductInfo.ProductName);
        if (registry.TryWriteEvaluationForVersion(assembly.GetName().Version, File.GetLastWriteTime(assembly.Location), now, now.AddDays(TrialDays)))
        {
            IsValid = true;
            IsEvaluation = true;
        }
    }
}

/// <summary>
/// Dates of the evaluation record, three bytes each: years since 2000, month, day.
/// </summary>
internal static class LicenseHelper
{
    public static byte[] DateTimeToBytes(DateTime date)
    {
        if (date == DateTime.MinValue)
            return new byte[3];

        return new[] { (byte)Math.Max(0, Math.Min(255, date.Year - 2000)), (byte)date.Month, (byte)date.Day };
    }

    /// <summary>
    /// Three zero bytes give DateTime.MinValue, an error unless allowEmpty; bytes that are no date
    /// set error too.
    /// </summary>
    public static DateTime ReadDateTime(byte[] data, int position, bool allowEmpty, ref bool error)
    {
        if (data[position] == 0 && data[position + 1] == 0 && data[position + 2] == 0)
        {
            if (!allowEmpty)
                error = true;

            return DateTime.MinValue;
        }

        try
        {
            return new DateTime(2000 + data[position], data[position + 1], data[position + 2]);
        }
        catch (ArgumentOutOfRangeException)
        {
            error = true;
            return DateTime.MinValue;
        }
    }
}

internal static class AssemblyHelper
{
    public static string GetSimpleName(Assembly assembly)
    {
        return assembly.GetName().Name;
    }
}
