/*
 * Caller-side settings for a package upload; it carries no JSON name attributes, and PackageName
 * and the id arrays start null until assigned.
 */
namespace MileNor.Shared.Models.Packages;

/// <summary>Parameters for uploading a package file.</summary>
public class PackageUploadOptions
{
    public string? Partner { get; set; }

    public string PackageName { get; set; }

    public int PackageFolderId { get; set; }

    public int FolderItemId { get; set; }

    public int FileId { get; set; }

    public int[] SelectedUserIds { get; set; }

    public int[] SelectedGroupIds { get; set; }
}
