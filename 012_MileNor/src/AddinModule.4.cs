using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using AddinExpress.MSO;
using AddinExpress.PP;

using SystemTimer = System.Windows.Forms.Timer;

namespace MileNor
{
    [
        ProgId("MileNor.AddinModule"),
        Guid("45D10D93-8FC4-428D-AF9C-A32D86807744")
    ]
    public partial class AddinModule : ADXAddinModule
    {

    }
}
