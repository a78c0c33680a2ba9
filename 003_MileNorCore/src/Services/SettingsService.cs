/*
 * Holds the add-in settings passed to the constructor and exposes them unchanged through
 * ISettingsService.Default; nothing here reads, changes or saves them.
 */
using System.Windows.Forms;
using MileNor.Core.Interfaces;

namespace MileNor.Core.Services
{
    public class SettingsService : ISettingsService
    {
        #region Fields
        private IAddInSettings _defaultSettings;
        #endregion

        #region Properties
        IAddInSettings ISettingsService.Default => _defaultSettings;
        #endregion

        #region Constructors
        public SettingsService(IAddInSettings defaultSettings)
        {
            _defaultSettings = defaultSettings;
        }
        #endregion
    }
}
