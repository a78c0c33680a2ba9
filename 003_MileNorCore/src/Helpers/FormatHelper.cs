namespace MileNor.Core.Helpers
{
    public static class FormatHelper
    {
        /// <summary>
        /// The number padded with zeros to as many digits as total has, so names sort in order:
        /// 7 of 120 gives "007".
        /// </summary>
        public static string GetPaddedNumber(int number, int total)
        {
            return number.ToString().PadLeft(total.ToString().Length, '0');
        }
    }
}
