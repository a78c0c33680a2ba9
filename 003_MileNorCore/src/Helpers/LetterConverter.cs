/*
 * Converts between positive integers and spreadsheet-style column letters (1=A, 26=Z, 27=AA).
 * Input that can't be used falls back to "A" or to 1.
 */
using System;
using System.Linq;

namespace MileNor.Core.Helpers
{
    public static class LetterConverter
    {
        public static string ToLetter(string value)
        {
            int intValue;
            if (int.TryParse(value, out intValue))
            {
                return ToLetter(intValue);
            }
            return "A";
        }

        public static string ToLetter(int value)
        {
            int dividend = value;
            string columnName = String.Empty;

            while (dividend > 0)
            {
                // This is base 26 without a zero digit. For 28, modulo 1 gives B and the dividend
                // becomes 1; then modulo 0 gives A, so the result is "AB". Zero or a negative
                // value returns an empty string.
                int modulo = (dividend - 1) % 26;
                columnName = Convert.ToChar(65 + modulo).ToString() + columnName;
                dividend = (dividend - modulo) / 26;
            }

            return columnName;
        }

        public static int ToNumber(string value)
        {
            if (String.IsNullOrEmpty(value))
            {
                return 1;
            }

            int letterOffset = Convert.ToInt32('A') - 1;
            int result = 0;
            // Each letter maps to 1–26 and the digits build up from left to right, so "AB" becomes
            // 1*26+2 = 28. Any result below 1 is raised to 1.
            var calcValue = value.ToUpper().Select(c => Convert.ToInt32(c) - letterOffset)
                    .Aggregate(0, (o,i) => o * 26 + i);

            result = calcValue;

            if (result < 1)
            {
                result = 1;
            }

            return result;
        }
    }
}
