/*
 * Video and media file extensions as lowercase strings with a leading period, one constant each,
 * with related formats grouped together.
 */
namespace MileNor.Core.Structs
{
    public struct VideoExtensions
    {
        public const string Asf = ".asf";

        /// <summary>
        /// Windows Media playlist and related extensions.
        /// </summary>
        public const string Asx = ".asx";
        public const string Wpl = ".wpl";
        public const string Wm = ".wm";
        public const string Wmx = ".wmx";
        public const string Wmd = ".wmd";
        public const string Wmz = ".wmz";
        /// <summary>
        /// The identifier drops the hyphen, since C# names can't contain one, but the value keeps
        /// it: ".dvr-ms".
        /// </summary>
        public const string DvrMs = ".dvr-ms";
        public const string Avi = ".avi";
        public const string Mk3d = ".mk3d";
        public const string Mkv = ".mkv";
        public const string Mov = ".mov";
        public const string Mp4 = ".mp4";
        public const string M4v = ".m4v";
        public const string Mp4v = ".mp4v";
        /// <summary>
        /// C# identifiers can't start with a digit, so the digit is spelled out: ThreeGp holds
        /// ".3gp" and ThreeG2 holds ".3g2".
        /// </summary>
        public const string ThreeGp = ".3gp";
        public const string ThreeGpp = ".3gpp";
        public const string ThreeG2 = ".3g2";
        public const string ThreeGp2 = ".3gp2";
        /// <summary>
        /// MPEG family extensions, including video streams such as .m1v and .m2v.
        /// </summary>
        public const string Mpeg = ".mpeg";
        public const string Mpg = ".mpg";
        public const string Mpe = ".mpe";
        public const string M1v = ".m1v";
        public const string M2v = ".m2v";
        public const string Mod = ".mod";
        public const string Mpv2 = ".mpv2";
        public const string Mp2v = ".mp2v";
        public const string Mpa = ".mpa";
        /// <summary>
        /// Transport stream extensions, from .m2ts to .tts.
        /// </summary>
        public const string M2ts = ".m2ts";
        public const string M2t = ".m2t";
        public const string Mts = ".mts";
        public const string Ts = ".ts";
        public const string Tts = ".tts";
        /// <summary>
        /// Windows Media video and its playlist extension.
        /// </summary>
        public const string Wmv = ".wmv";
        public const string Wvx = ".wvx";
    }
}
