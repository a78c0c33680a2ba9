namespace MileNor.Core.Helpers;

/// <summary>
/// A discovered item exists but cannot be read because its backing file is not on the
/// local disk — for example an item stored in a OneDrive folder that has not been
/// downloaded, or one that fails to download.
/// </summary>
public sealed class CloudFileUnavailableException : System.IO.IOException
{
    /// <summary>
    /// The local path of the item that could not be read, kept apart from the message so callers
    /// can show or retry it.
    /// </summary>
    public string LocalPath { get; }

    public CloudFileUnavailableException(string localPath, string message)
        : base(message)
    {
        LocalPath = localPath;
    }
}
