using AddinExpress.MSO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace MileNor
{
    // Add-in Express Add-in Module
    [GuidAttribute("45D10D93-8FC4-428D-AF9C-A32D86807744"), 
     ProgIdAttribute("MileNor.AddinModule")]
    public partial class AddinModule : ADXAddinModule
    {
    }
}
