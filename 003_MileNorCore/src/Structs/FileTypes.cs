namespace MileNor.Core.Structs
{
    /// <summary>
    /// The four Office values are the same strings as in OfficeExtensionsNoDot.
    /// </summary>
    public struct FileTypes
    {
        public const string PowerPoint = "pptx"; // note no prefix period
        public const string Visio = "vsdx";      // note no prefix period
        public const string Word = "docx";      // note no prefix period
        public const string Excel = "xlsx";      // note no prefix period
        public const string Pdf = "pdf";      // note no prefix period
        public const string Png = "png";      // note no prefix period
        public const string Svg = "svg";      // note no prefix period
    }
}
