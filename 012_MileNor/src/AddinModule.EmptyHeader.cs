using AddinExpress.MSO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace MileNor
{
    // Add-in Express Add-in Module
    public partial class AddinModule : ADXAddinModule
    {
    }
}
