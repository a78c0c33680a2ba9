using System;
using System.Windows.Forms;

namespace MileNor.Core.Helpers
{
    /// <summary>
    /// Lets the user choose a folder. The dialog opens in InputPath and the chosen folder is left in
    /// ResultPath. ShowDialog gives true on OK, false on Cancel, and null when the dialog fails and
    /// throwOnError is false.
    /// </summary>
    public class FolderPicker
    {
        public string Title { get; set; }
        public string InputPath { get; set; }
        public string ResultPath { get; private set; }

        public bool? ShowDialog(IntPtr owner = default(IntPtr), bool throwOnError = false)
        {
            try
            {
                using (var dialog = new FolderBrowserDialog())
                {
                    dialog.Description = Title;
                    dialog.SelectedPath = InputPath ?? string.Empty;
                    var result = owner == IntPtr.Zero ? dialog.ShowDialog() : dialog.ShowDialog(new WindowWrapper(owner));
                    if (result != DialogResult.OK)
                    {
                        return false;
                    }
                    ResultPath = dialog.SelectedPath;
                    return true;
                }
            }
            catch (Exception) when (!throwOnError)
            {
                return null;
            }
        }
    }
}
