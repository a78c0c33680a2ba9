using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using AddinExpress.MSO;
using AddinExpress.PP;

using SystemTimer = System.Windows.Forms.Timer;

namespace MileNor
{
    public partial class AddinModule : ADXAddinModule
    {

    }
}
