using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Text;

namespace MileNor.Core.Helpers;

/// <summary>
/// The owner file Visio maintains beside a document while someone has it open: a structured
/// storage file ~$$name.~ext holding string streams for the owner and the machine. Read directly
/// with the native IStorage interop.
/// </summary>
public static class VisioOwnerFile
{
    /// <summary>
    /// Error code reported when the document is open for modifications elsewhere.
    /// </summary>
    public const int OpenForModificationsElsewhere = -2032466468;

    /// <summary>Error code reported for a sharing conflict on the document.</summary>
    public const int SharingConflict = -2032465538;

    /// <summary>
    /// The owner file path for a Visio document: "~$$" plus the name without its extension, then
    /// ".~" plus the extension without its dot, in the same folder.
    /// </summary>
    public static string GetOwnerFilePath(string drawingPath)
    {
        // As for PowerPoint, a bare file name gives an owner path with no directory.
        var dir = System.IO.Path.GetDirectoryName(drawingPath);
        var name = System.IO.Path.GetFileNameWithoutExtension(drawingPath);
        // For example "Plan.vsdx" gives "~$$Plan.~vsdx".
        var ext = System.IO.Path.GetExtension(drawingPath).TrimStart('.');
        return System.IO.Path.Combine(dir ?? string.Empty, "~$$" + name + ".~" + ext);
    }

    // STGM mode flags for StgOpenStorage and IStorage::OpenStream.
    private const uint STGM_READ = 0x00000000;
    private const uint STGM_SHARE_DENY_WRITE = 0x00000020;
    private const uint STGM_SHARE_EXCLUSIVE = 0x00000010;
    private const uint STGM_TRANSACTED = 0x00010000;
    private const uint STGM_SHARE_DENY_NONE = 0x00000040;

    [DllImport("ole32.dll", CharSet = CharSet.Unicode, PreserveSig = true)]
    private static extern int StgOpenStorage(
        string pwcsName, IStorage pstgPriority, uint grfMode,
        IntPtr snbExclude, uint reserved, out IStorage ppstgOpen);

    [ComImport]
    [Guid("0000000B-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    private interface IStorage
    {
        void CreateStream(string pwcsName, uint grfMode, uint reserved1, uint reserved2, out IStream ppstm);
        void OpenStream(string pwcsName, IntPtr reserved1, uint grfMode, uint reserved2, out IStream ppstm);
        void CreateStorage(string pwcsName, uint grfMode, uint reserved1, uint reserved2, out IStorage ppstg);
        void OpenStorage(string pwcsName, IStorage pstgPriority, uint grfMode, IntPtr snbExclude, uint reserved, out IStorage ppstg);
        void CopyTo(uint ciidExclude, Guid[] rgiidExclude, IntPtr snbExclude, IStorage pstgDest);
        void MoveElementTo(string pwcsName, IStorage pstgDest, string pwcsNewName, uint grfFlags);
        void Commit(uint grfCommitFlags);
        void Revert();
        void EnumElements(uint reserved1, IntPtr reserved2, uint reserved3, out IntPtr ppenum);
        void DestroyElement(string pwcsName);
        void RenameElement(string pwcsOldName, string pwcsNewName);
        void SetElementTimes(string pwcsName, System.Runtime.InteropServices.ComTypes.FILETIME[] pctime, System.Runtime.InteropServices.ComTypes.FILETIME[] patime, System.Runtime.InteropServices.ComTypes.FILETIME[] pmtime);
        void SetClass(ref Guid clsid);
        void SetStateBits(uint grfStateBits, uint grfMask);
        void Stat(out System.Runtime.InteropServices.ComTypes.STATSTG pstatstg, uint grfStatFlag);
    }

    /// <summary>
    /// Attempts to read the name of the user who has the drawing open, and the machine it is open
    /// on, from Visio's owner file. For diagnostics only.
    ///
    /// The Unicode streams "owner-unicode" and "machine-unicode" are preferred; the "owner" and
    /// "machine" streams in the default code page are the fallback.
    /// </summary>
    public static bool TryRead(string drawingPath, out string user, out string machine)
    {
        user = null;
        machine = null;

        if (string.IsNullOrWhiteSpace(drawingPath))
            return false;

        try
        {
            var lockFile = GetOwnerFilePath(drawingPath);
            if (!System.IO.File.Exists(lockFile))
                return false;

            // The storage is opened in place; when a deny-write open is refused, a transacted
            // read-only open that denies nothing is tried instead.
            IStorage storage;
            const uint TRANSACTED_READONLY = STGM_READ | STGM_SHARE_DENY_NONE | STGM_TRANSACTED;
            // A deny-write open is tried first; it fails while Visio holds the file open for
            // writing.
            var hr = StgOpenStorage(lockFile, null, STGM_SHARE_DENY_WRITE, IntPtr.Zero, 0, out storage);
            if (hr != 0)
            {
                // A transacted open denying nothing lets the file be read while Visio still holds
                // it.
                hr = StgOpenStorage(lockFile, null, TRANSACTED_READONLY, IntPtr.Zero, 0, out storage);
            }

            // A non-zero HRESULT from both opens means the owner file cannot be read, so no owner
            // is reported.
            if (hr != 0 || storage == null)
                return false;

            try
            {
                // Each Unicode stream is tried first and the code-page stream only when it is
                // missing or empty, because ReadString returns null for both.
                user = ReadString(storage, "owner-unicode", Encoding.Unicode)
                    ?? ReadString(storage, "owner", Encoding.Default);
                machine = ReadString(storage, "machine-unicode", Encoding.Unicode)
                    ?? ReadString(storage, "machine", Encoding.Default);
            }
            finally
            {
                // The storage is released on every path so the owner file is not left open, which
                // would block Visio.
                Marshal.ReleaseComObject(storage);
            }

            // Success needs only one of user or machine; DescribeLock fills in the other.
            return !string.IsNullOrEmpty(user) || !string.IsNullOrEmpty(machine);
        }
        catch (System.Exception)
        {
            user = null;
            machine = null;
            return false;
        }
    }

    /// <summary>
    /// Reads one string stream from Visio's owner file (at most 4096 bytes), decoded with the
    /// given encoding, cut at the first NUL and trimmed. Null when the stream is missing or empty.
    /// </summary>
    private static string ReadString(
        IStorage storage, string streamName, System.Text.Encoding encoding)
    {
        IStream stream = null;
        try
        {
            // OpenStream on a child of a storage takes share-exclusive mode; a missing stream
            // throws and ends in null.
            storage.OpenStream(streamName, IntPtr.Zero, STGM_SHARE_EXCLUSIVE, 0, out stream);
            System.Runtime.InteropServices.ComTypes.STATSTG stat;
            // Flag 1 skips returning the stream name, so no name memory needs freeing.
            stream.Stat(out stat, 1);
            // Capped at 4096 bytes; a larger stream is read only in part.
            var length = (int)Math.Min(stat.cbSize, 4096);
            if (length <= 0)
                return null;

            var bytes = new byte[length];

            // Read reports the byte count through a pointer, so memory is allocated for it.
            var countPointer = Marshal.AllocHGlobal(4);
            int read;
            try
            {
                stream.Read(bytes, length, countPointer);
                read = Marshal.ReadInt32(countPointer);
            }
            finally
            {
                Marshal.FreeHGlobal(countPointer);
            }

            // Only the bytes actually read are decoded, not the whole buffer.
            var text = encoding.GetString(bytes, 0, read);
            // The streams may hold NUL padding or a terminator, so text is cut at the first NUL.
            var nul = text.IndexOf('\0');
            if (nul >= 0)
                text = text.Substring(0, nul);

            text = text.Trim();
            return text.Length > 0 ? text : null;
        }
        catch (System.Exception)
        {
            return null;
        }
        finally
        {
            if (stream != null)
                Marshal.ReleaseComObject(stream);
        }
    }

    /// <summary>
    /// A message explaining that the drawing is open elsewhere, naming the user and machine when
    /// Visio's owner file can be read.
    /// </summary>
    public static string DescribeLock(string drawingPath)
    {
        var file = System.IO.Path.GetFileName(drawingPath);

        if (TryRead(drawingPath, out var owner, out var machine))
        {
            // Either value can be missing, so each has its own wording when empty.
            var who = string.IsNullOrEmpty(owner) ? "another user" : owner;
            var onThisMachine = !string.IsNullOrEmpty(machine) &&
                string.Equals(machine, Environment.MachineName, StringComparison.OrdinalIgnoreCase);

            // The same machine means the lock is held by a Visio here, often a hidden or leftover
            // one, so the advice points to Task Manager and not to another person.
            if (onThisMachine)
            {
                return string.Format(
                    "'{0}' is open for editing by {1} on this computer.{2}{2}" +
                    "Another Visio window, or a Visio that is still running in the background, has it open. " +
                    "Close it (if no Visio window shows it, end VISIO.EXE in Task Manager) and try again.",
                    file, who, Environment.NewLine);
            }

            var who2 = string.IsNullOrEmpty(machine) ? "another computer" : "computer " + machine;
            return string.Format(
                "'{0}' is open for editing by {1} on {2}.{3}{3}" +
                "Ask them to close it, then try again.",
                file, who, who2, Environment.NewLine);
        }

        return string.Format(
            "'{0}' is open for editing in another Visio.{1}{1}" +
            "Visio did not leave an owner file next to it, so the editor could not be identified. " +
            "If no Visio window on this computer shows it, end any VISIO.EXE in Task Manager; if the " +
            "file is on a shared drive, ask whoever else works in that folder to close it. Then try again.",
            file, Environment.NewLine);
    }
}
