using System.Text.RegularExpressions;

namespace MileNor.Core.Helpers
{
    public static class HtmlHelper
    {
        /// <summary>
        /// Sets the CSS custom property --name to value where the css declares it
        /// ("--Window: #fff;"); --WindowText is another property and is left alone.
        /// </summary>
        public static string ReplaceCssVariable(string css, string name, string value)
        {
            if (css == null) return null;
            return Regex.Replace(css, @"(--" + Regex.Escape(name) + @"\s*:)[^;]*;", m => m.Groups[1].Value + " " + value + ";");
        }
    }
}
