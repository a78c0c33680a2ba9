namespace MileNor.Properties
{
    [System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCode]
    [System.Runtime.CompilerServices.CompilerGenerated]
    internal class Resources
    {
        private static System.Resources.ResourceManager resourceMan;
        private static System.Globalization.CultureInfo resourceCulture;

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources()
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    var manager = new System.Resources.ResourceManager("MileNor.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = manager;
                }
                return resourceMan;
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static System.Drawing.Bitmap Add
        {
            get
            {
                var obj = ResourceManager.GetObject("Add", resourceCulture);
                return (System.Drawing.Bitmap)obj;
            }
        }

        internal static System.Drawing.Bitmap Bottom
        {
            get
            {
                var obj = ResourceManager.GetObject("Bottom", resourceCulture);
                return (System.Drawing.Bitmap)obj;
            }
        }

        internal static System.Drawing.Bitmap Down
        {
            get
            {
                var obj = ResourceManager.GetObject("Down", resourceCulture);
                return (System.Drawing.Bitmap)obj;
            }
        }

        internal static System.Drawing.Bitmap JALRITEC_HUDL_Logo
        {
            get
            {
                var obj = ResourceManager.GetObject("JALRITEC_HUDL_Logo", resourceCulture);
                return (System.Drawing.Bitmap)obj;
            }
        }

        internal static System.Drawing.Bitmap JALRITEC_x_Qwikcut_partner_logo
        {
            get
            {
                var obj = ResourceManager.GetObject("JALRITEC_x_Qwikcut_partner_logo", resourceCulture);
                return (System.Drawing.Bitmap)obj;
            }
        }

        internal static System.Drawing.Bitmap PPT_Arrow
        {
            get
            {
                var obj = ResourceManager.GetObject("PPT_Arrow", resourceCulture);
                return (System.Drawing.Bitmap)obj;
            }
        }

        internal static System.Drawing.Bitmap PPT_Diamond
        {
            get
            {
                var obj = ResourceManager.GetObject("PPT_Diamond", resourceCulture);
                return (System.Drawing.Bitmap)obj;
            }
        }

        internal static System.Drawing.Bitmap PPT_None
        {
            get
            {
                var obj = ResourceManager.GetObject("PPT_None", resourceCulture);
                return (System.Drawing.Bitmap)obj;
            }
        }

        internal static System.Drawing.Bitmap PPT_OpenArrow
        {
            get
            {
                var obj = ResourceManager.GetObject("PPT_OpenArrow", resourceCulture);
                return (System.Drawing.Bitmap)obj;
            }
        }

        internal static System.Drawing.Bitmap PPT_Oval
        {
            get
            {
                var obj = ResourceManager.GetObject("PPT_Oval", resourceCulture);
                return (System.Drawing.Bitmap)obj;
            }
        }

        internal static System.Drawing.Bitmap PPT_StealthArrow
        {
            get
            {
                var obj = ResourceManager.GetObject("PPT_StealthArrow", resourceCulture);
                return (System.Drawing.Bitmap)obj;
            }
        }

        internal static System.Drawing.Bitmap QualeRo_DrawLogo_BLACK
        {
            get
            {
                var obj = ResourceManager.GetObject("QualeRo_DrawLogo_BLACK", resourceCulture);
                return (System.Drawing.Bitmap)obj;
            }
        }

        internal static System.Drawing.Bitmap Up
        {
            get
            {
                var obj = ResourceManager.GetObject("Up", resourceCulture);
                return (System.Drawing.Bitmap)obj;
            }
        }

        internal static System.Drawing.Bitmap flip_H_30
        {
            get
            {
                var obj = ResourceManager.GetObject("flip_H_30", resourceCulture);
                return (System.Drawing.Bitmap)obj;
            }
        }

        internal static System.Drawing.Bitmap flip_V_30
        {
            get
            {
                var obj = ResourceManager.GetObject("flip_V_30", resourceCulture);
                return (System.Drawing.Bitmap)obj;
            }
        }

        internal static System.Drawing.Bitmap icons8_done_50
        {
            get
            {
                var obj = ResourceManager.GetObject("icons8_done_50", resourceCulture);
                return (System.Drawing.Bitmap)obj;
            }
        }

        internal static System.Drawing.Bitmap icons8_plus_math_52
        {
            get
            {
                var obj = ResourceManager.GetObject("icons8_plus_math_52", resourceCulture);
                return (System.Drawing.Bitmap)obj;
            }
        }

        internal static System.Drawing.Bitmap icons8_replace_filled_50
        {
            get
            {
                var obj = ResourceManager.GetObject("icons8_replace_filled_50", resourceCulture);
                return (System.Drawing.Bitmap)obj;
            }
        }

        internal static System.Drawing.Bitmap icons8_settings_50
        {
            get
            {
                var obj = ResourceManager.GetObject("icons8_settings_50", resourceCulture);
                return (System.Drawing.Bitmap)obj;
            }
        }

        internal static System.Drawing.Bitmap lightning_50
        {
            get
            {
                var obj = ResourceManager.GetObject("lightning_50", resourceCulture);
                return (System.Drawing.Bitmap)obj;
            }
        }

        internal static System.Drawing.Bitmap plus_all
        {
            get
            {
                var obj = ResourceManager.GetObject("plus_all", resourceCulture);
                return (System.Drawing.Bitmap)obj;
            }
        }
    }
}
