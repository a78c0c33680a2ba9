/*
 * Identifies a settings-form tab: Default (0) or PlayIndex (1).
 */
using System.Windows.Forms;

namespace MileNor.Playbook.Forms
{
    public enum ApplicationSettingsTab
    {
        Default = 0,
        PlayIndex = 1
    }
}
