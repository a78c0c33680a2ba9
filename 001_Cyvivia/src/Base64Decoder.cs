/// <summary>
/// Turns Base64 text into bytes, four characters at a time, with each block giving up to three
/// bytes. DecodeBase64 works out how many bytes the last block lacks, sizes the output exactly, and
/// passes each character through CharToValue for its 6-bit value. The character decoded as 62 is
/// held in a static field, so setting Digit62Char changes every later decode in the process.
/// </summary>
internal class Base64Decoder
{
    public static byte[] DecodeBase64(string text)
    {
        int length = text == null ? 0 : text.Length;
        if (length == 0)
        {
            return new byte[0];
        }
        int paddingCount = 0;
        // Two trailing '=' leave one byte in the last block and one '=' leaves two; paddingCount
        // counts the unused slots of that block.
        if (length > 2 && text[length - 2] == '=')
        {
            paddingCount = 2;
        }
        else if (length > 1 && text[length - 1] == '=')
        {
            paddingCount = 1;
        }
        int blockCount = (length - 1) / 4 + 1;
        // A short final block without '=' lacks the same bytes that padding would mark.
        if (length % 4 > 1)
        {
            paddingCount = 4 - length % 4;
        }
        // E.g. unpadded length 6 gives (6 - 1) / 4 + 1 = 2 blocks and paddingCount 4 - 2 = 2, so
        // the array holds 2 * 3 - 2 = 4 bytes.
        byte[] result = new byte[blockCount * 3 - paddingCount];
        for (int blockIndex = 0; blockIndex < blockCount; blockIndex++)
        {
            bool isLastBlock = blockIndex == blockCount - 1;
            bool skipSecondByte = false;
            bool skipThirdByte = false;
            if (isLastBlock)
            {
                skipSecondByte = paddingCount == 2;
                skipThirdByte = paddingCount > 0;
            }
            int index = blockIndex * 4;
            byte value1, value2, value3, value4;
            if (index + 3 < text.Length)
            {
                value1 = CharToValue(text[index]);
                value2 = CharToValue(text[index + 1]);
                value3 = CharToValue(text[index + 2]);
                value4 = CharToValue(text[index + 3]);
            }
            else
            {
                value1 = CharToValue(text[index]);
                if (index + 1 < text.Length)
                {
                    value2 = CharToValue(text[index + 1]);
                }
                else
                {
                    value2 = 0;
                }
                if (index + 2 < text.Length)
                {
                    value3 = CharToValue(text[index + 2]);
                }
                else
                {
                    value3 = 0;
                }
                if (index + 3 < text.Length)
                {
                    value4 = CharToValue(text[index + 3]);
                }
                else
                {
                    value4 = 0;
                }
            }
            // Packs four 6-bit values into three bytes: byte1 is value1's six bits plus value2's
            // top two, byte2 is value2's low four plus value3's top four, and byte3 is value3's
            // low two plus value4. E.g. values 19, 22, 5, 46 give 76 + 1 = 77, 96 + 1 = 97 and 64
            // + 46 = 110.
            byte highBits = (byte)(value1 << 2);
            byte byte1 = (byte)((value2 & 48) >> 4);
            byte1 += highBits;
            highBits = (byte)((value2 & 15) << 4);
            byte byte2 = (byte)((value3 & 60) >> 2);
            byte2 += highBits;
            highBits = (byte)((value3 & 3) << 6);
            byte byte3 = value4;
            byte3 += highBits;
            index = blockIndex * 3;
            result[index] = byte1;
            // The skipped slots of a padded last block lie past the array's end, so writing them
            // would throw.
            if (!skipSecondByte)
            {
                result[index + 1] = byte2;
            }
            if (!skipThirdByte)
            {
                result[index + 2] = byte3;
            }
        }
        return result;
    }

    /// <summary>
    /// Maps 'A'-'Z' to 0-25, 'a'-'z' to 26-51 and '0'-'9' to 52-61 (e.g. 'c' gives 99 - 97 + 26 =
    /// 28), Digit62Char to 62, and any other character, '=' included, to 63.
    /// </summary>
    private static byte CharToValue(char c)
    {
        byte value;
        if (c >= 'A' && c <= 'Z')
        {
            value = (byte)(c - 65);
        }
        else if (c >= 'a' && c <= 'z')
        {
            value = (byte)(c - 97 + 26);
        }
        else if (c >= '0' && c <= '9')
        {
            value = (byte)(c - 48 + 52);
        }
        else if (c == _digit62Char)
        {
            // Reached only after the letter and digit ranges, so a letter or digit set as
            // Digit62Char still decodes by its range.
            value = 62;
        }
        else
        {
            value = 63;
        }
        return value;
    }

    public Base64Decoder()
    {
    }

    public static char Digit62Char
    {
        get { return _digit62Char; }
        set { _digit62Char = value; }
    }

    ///<summary>
    /// Get/set URL Safe Base 64 char values
    ///</summary>
    /// <remarks>
    /// 62 - default '+'
    /// 63 - default '/'
    /// </remarks>
    public static char Digit63Char
    {
        get { return _digit63Char; }
        set { _digit63Char = value; }
    }

    private static char _digit62Char = '+'; // 62
    private static char _digit63Char = '/'; // 63
}
