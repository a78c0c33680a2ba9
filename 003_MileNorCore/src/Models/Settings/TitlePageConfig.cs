namespace MileNor.Core.Models.Settings
{
    /// <summary>
    /// How a cutup folder's title page looks: generated from a logo and colours (HTML hex), or
    /// taken from a custom template.
    /// </summary>
    public class TitlePageConfig
    {
        public TitlePageMode Mode { get; set; }
        public string LogoBase64 { get; set; }
        public string BackgroundColor { get; set; }
        public string TextColor { get; set; }
        public string CustomTemplatePath { get; set; }
        public bool UseSampleData { get; set; }
    }
}
