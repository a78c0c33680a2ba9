namespace MileNor.Core.Helpers;

/// <summary>
/// PowerPoint's owner file (~$name.pptx): a snapshot of who has a presentation open. Reading it
/// tells a user why a play opened read-only and who to ask to close it. Pure file I/O, so it works
/// without a running PowerPoint.
/// </summary>
public static class PowerPointOwnerFile
{
    /// <summary>
    /// PowerPoint's owner information file for a presentation - "~$" plus the document's own name
    /// in the same folder.
    /// </summary>
    public static string GetOwnerFilePath(string presentationPath)
    {
        var directory = System.IO.Path.GetDirectoryName(presentationPath);
        // A bare file name has no directory, so GetDirectoryName gives an empty string and the
        // owner path becomes just "~$" plus the name, resolved against the current directory.
        return System.IO.Path.Combine(directory ?? string.Empty,
            "~$" + System.IO.Path.GetFileName(presentationPath));
    }

    /// <summary>
    /// Tries to read the name of the user who has the presentation open, from PowerPoint's owner
    /// information file. For diagnostics only.
    ///
    /// Only the first 1024 bytes are read. The name is looked for in two places:
    ///   55-56   UInt16 character count, followed at 57 by the user name in UTF-16
    ///   0       byte length, followed at 1 by the user name in the default code page
    /// The UTF-16 name is preferred; the single-byte name is the fallback.
    /// </summary>
    public static bool TryRead(string presentationPath, out string user)
    {
        user = null;

        if (string.IsNullOrWhiteSpace(presentationPath))
            return false;

        try
        {
            var lockFile = GetOwnerFilePath(presentationPath);

            if (!System.IO.File.Exists(lockFile))
                return false;

            byte[] buffer;
            // PowerPoint keeps the owner file open while the presentation is open, so the read
            // shares read, write and delete access to avoid being refused.
            using (var stream = new System.IO.FileStream(lockFile, System.IO.FileMode.Open,
                System.IO.FileAccess.Read,
                System.IO.FileShare.Read | System.IO.FileShare.Write | System.IO.FileShare.Delete))
            {
                // Only the first 1024 bytes are read; both name layouts lie inside that span.
                buffer = new byte[System.Math.Min(stream.Length, 1024)];
                var read = stream.Read(buffer, 0, buffer.Length);
                // A short read trims the buffer so the bounds checks below measure only real
                // bytes.
                if (read < buffer.Length)
                    System.Array.Resize(ref buffer, read);
            }

            // UTF-16 user name: a 16-bit character count at 55-56, the characters from 57.
            if (buffer.Length > 57)
            {
                // Little-endian count, low byte first; for example bytes 0x05, 0x00 give 5
                // characters, which take 10 bytes from 57.
                var count = buffer[55] | buffer[56] << 8;
                // The name must fit fully inside the bytes read; a zero count or a name running
                // past the end skips this layout.
                if (count > 0 && 57 + count * 2 <= buffer.Length)
                {
                    user = System.Text.Encoding.Unicode.GetString(buffer, 57, count * 2).Trim();
                }
            }

            // Single-byte user name: length at 0, the name from 1.
            if (string.IsNullOrEmpty(user) && buffer.Length > 1)
            {
                // For example a first byte of 6 means the name is bytes 1 to 6.
                int length = buffer[0];
                if (length > 0 && 1 + length <= buffer.Length)
                {
                    user = System.Text.Encoding.Default.GetString(buffer, 1, length).Trim();
                }
            }

            // A name that trims to empty counts as not found.
            return !string.IsNullOrEmpty(user);
        }
        catch (System.Exception)
        {
            // Any I/O or decoding failure, such as a missing folder or a denied open, just reports
            // "unknown"; this is diagnostics and must not throw.
            user = null;
            return false;
        }
    }

    /// <summary>
    /// The bare error with the reason in it: the read-only fact, the commonest cause, and - where
    /// the owner file can say so - who to ask.
    /// </summary>
    public static string DescribeReadOnlyOpen(string presentationPath)
    {
        var file = System.IO.Path.GetFileName(presentationPath);

        if (TryRead(presentationPath, out var editor))
        {
            return string.Format(
                "'{0}' is open for editing by {1}, so PowerPoint opened it read-only.{2}{2}" +
                "Changes you make cannot be saved to the shared file. Ask them to close it, " +
                "then open the play again.",
                file, editor, System.Environment.NewLine);
        }

        // With no readable owner the message cannot tell another editor from a read-only
        // attribute, so it names both causes.
        return string.Format(
            "PowerPoint opened '{0}' read-only.{1}{1}" +
            "The file is either open in another PowerPoint or marked read-only in its file properties. " +
            "Changes you make cannot be saved to it until that is cleared.",
            file, System.Environment.NewLine);
    }
}
