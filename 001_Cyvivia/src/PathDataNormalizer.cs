/*
 * Closes a path-markup string with a trailing 'z' when its last point equals its first.
 * AppendClosePath scans backward from the end with ReadPoint, stops on a closing or lower-case
 * command, then reads the first point forward and compares the two as text.
 */
using System;
using System.Windows;

internal class PathDataNormalizer
{
    public static void AppendClosePath(ref string pathData)
    {
        if (pathData == null || pathData == "")
        {
            return;
        }
        char command;
        string lastPoint = ReadPoint(ref pathData, pathData.Length - 1, -1, out command);
        // Lower-case commands use relative coordinates, so equal text would not mean an equal
        // position.
        if (command == 'z' || command == 'Z' || char.IsLower(command) || lastPoint == "")
        {
            return;
        }
        int startIndex;
        // A leading 'F' begins a fill-rule prefix such as F0 or F1, so the first point is sought
        // after those two characters.
        if (pathData[0] == 'F')
        {
            startIndex = 2;
        }
        else
        {
            startIndex = 0;
        }
        string firstPoint = ReadPoint(ref pathData, startIndex, 1, out command);
        // Points compare as exact text, e.g. "M10,10 L20,20 L10,10" reads "10,10" at both ends and
        // becomes "M10,10 L20,20 L10,10z".
        if (firstPoint != "" && firstPoint == lastPoint)
        {
            pathData = pathData + "z";
        }
    }

    /// <summary>
    /// Walks from startIndex by step (1 forward, -1 backward) and returns one trimmed coordinate
    /// pair, or "" if none is found. Spaces, commas and '|' separate numbers, and a '-' after
    /// digits starts a new number. The walk ends at a second separator or at a letter, which always
    /// ends a backward walk, ends a forward walk only after a separator, and is reported as
    /// command.
    /// </summary>
    private static string ReadPoint(ref string pathData, int startIndex, int step, out char command)
    {
        int index = startIndex;
        command = ' ';
        int endIndex, numberIndex;
        endIndex = numberIndex = -1;
        bool separatorFound = false;
        bool skipSpaces = true;
        char current;
        while (index >= 0 && index < pathData.Length)
        {
            current = pathData[index];
            if (skipSpaces)
            {
                if (current == ' ')
                {
                    index += step;
                    continue;
                }
                skipSpaces = false;
            }
            if (current == ' ' || current == ',' || current == '|')
            {
                if (separatorFound)
                {
                    endIndex = index - step;
                    break;
                }
                separatorFound = true;
                skipSpaces = true;
            }
            else if (char.IsLetter(current))
            {
                if (step < 0)
                {
                    command = current;
                    // A letter at the very start of a backward walk, such as a trailing 'z',
                    // leaves no number, so the result is "".
                    if (index == startIndex)
                    {
                        endIndex = index;
                        break;
                    }
                    endIndex = index - step;
                    break;
                }
                if (separatorFound)
                {
                    endIndex = index - step;
                    break;
                }
                command = current;
            }
            else if (char.IsNumber(current) || current == '.' || current == '-')
            {
                if (numberIndex == -1)
                {
                    numberIndex = index;
                }
                else if (current == '-')
                {
                    if (separatorFound)
                    {
                        endIndex = index - step;
                        break;
                    }
                    separatorFound = true;
                    skipSpaces = true;
                }
            }
            index += step;
        }
        string point;
        // numberIndex is where digits first appeared and endIndex the far edge of the pair, so the
        // substring runs from the lower of the two to the higher.
        if (numberIndex == -1 || endIndex == -1 || numberIndex == endIndex)
        {
            point = "";
        }
        else if (step > 0)
        {
            point = pathData.Substring(numberIndex, endIndex - numberIndex + 1);
        }
        else
        {
            point = pathData.Substring(endIndex, numberIndex - endIndex + 1);
        }
        point = point.Trim();
        return point;
    }
}
