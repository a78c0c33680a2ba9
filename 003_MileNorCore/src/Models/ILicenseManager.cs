/*
 * Declares the license contract: loading and checking a license, activating or deactivating it on
 * this machine, and recording activities. It also exposes the resulting status flags, app id, key,
 * version and install details, plus one permission flag per extension.
 */
using System;

namespace MileNor.Core.Models
{
	public interface ILicenseManager
	{
		/// <summary>
		/// Raised when an online license check has finished.
		/// </summary>
		event EventHandler OnlineLicenseCheckCompleted;

		void LoadLicense();

		void CheckLicense();

		string ManageLicense(string environment);

		void ActivateMachineLicense(string email, string password);

		void DeactivateMachineLicense();

		/// <summary>
		/// Returns the result, and reports through isLegacy whether the account is a legacy one.
		/// </summary>
		bool TryGetAccountType(string email, out bool isLegacy);

		/// <summary>
		/// details defaults to null, so callers may send just the activity type.
		/// </summary>
		void AddActivity(int activityType, string details = null);

		string LicenseStatus { get; }

		bool IsLicensed { get; }

		bool IsTrial { get; }

		bool IsMonthly { get; }

		bool IsLegacy { get; }

		bool IsBetaTester { get; }

		bool ShowDownloads { get; }

		bool ShowUpdateAvailable { get; }

		string GetLicenseEmail();
		int AppId { get; }
		string Key { get; }
		string Version { get; }
		bool CheckForNewVersion { get; }
		string InstallFolder { get; }
		string[] Extensions { get; }
		bool ShowExpiringLicense { get; }
		string LicenseExpiredCaption { get; }
		string LicenseMessage { get; }
		bool AllowLANTATRAExtension { get; }
		bool AllowStatusProExtension { get; }
		bool AllowLearnToWinExtension { get; }
		bool AllowGoArmyEdgeExtension { get; }
		bool AllowPlayMakerProExtension { get; }
		bool AllowHudlExtension { get; }
		bool AllowCatapultExtension { get; }
		bool Allow2MWExtension { get; }
		bool AllowQuickCutExtension { get; }
		bool AllowJALRITECExtension { get; }
		bool AllowEliteExtension { get; }
		bool AllowPlayEditorExtension { get; }
		bool HublisherInstalled { get; }
	}
}
