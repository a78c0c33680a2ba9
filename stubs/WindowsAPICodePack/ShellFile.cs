// Stands in for Microsoft.WindowsAPICodePack.Shell (ShellFile and its property system). The
// properties the parts read are worked out from the file itself: System.Title from an Office
// Open XML file's core properties (System.IO.Packaging), System.Video.FrameWidth/FrameHeight
// from an MP4/MOV file's track header box.
using System;
using System.IO;
using System.IO.Packaging;
using System.Text;

namespace Microsoft.WindowsAPICodePack.Shell
{
    public class ShellFile : IDisposable
    {
        private ShellFile(string path)
        {
            Path = path;
            Properties = new ShellProperties(this);
        }

        public string Path { get; private set; }

        public ShellProperties Properties { get; private set; }

        public static ShellFile FromFilePath(string path)
        {
            if (!File.Exists(path))
                throw new FileNotFoundException("File not found.", path);
            return new ShellFile(System.IO.Path.GetFullPath(path));
        }

        /// <summary>
        /// Does nothing here, while the Windows API Code Pack's ShellFile releases the shell item
        /// it holds when disposed.
        /// </summary>
        public void Dispose() { }
    }

    public class ShellProperties
    {
        internal ShellProperties(ShellFile file) { System = new PropertySystem(file); }

        public PropertySystem System { get; private set; }
    }

    public class PropertySystem
    {
        private readonly ShellFile file;

        internal PropertySystem(ShellFile file) { this.file = file; }

        public ShellProperty<string> Title
        {
            get { return new ShellProperty<string>(ReadTitle(file.Path)); }
        }

        public PropertySystemVideo Video
        {
            get { return new PropertySystemVideo(file.Path); }
        }

        /// <summary>
        /// Gives null for any file that is not an Open XML package, or that has no title. The
        /// Windows shell can also report titles of other file types through their property
        /// handlers.
        /// </summary>
        private static string ReadTitle(string path)
        {
            try
            {
                using (Package package = Package.Open(path, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    string title = package.PackageProperties.Title;
                    return string.IsNullOrEmpty(title) ? null : title;
                }
            }
            catch (Exception)
            {
                return null; // not an Open XML package: no title
            }
        }
    }

    public class PropertySystemVideo
    {
        private uint? width, height;

        /// <summary>
        /// Only MP4/MOV track headers are read here, so other video formats give null width and
        /// height. The Windows property system can read those formats through installed handlers.
        /// </summary>
        internal PropertySystemVideo(string path) { ReadTrackHeader(path); }

        public ShellProperty<uint?> FrameWidth { get { return new ShellProperty<uint?>(width); } }

        public ShellProperty<uint?> FrameHeight { get { return new ShellProperty<uint?>(height); } }

        // Walks the ISO base media boxes moov/trak/tkhd; the first track with a size is the video.
        private void ReadTrackHeader(string path)
        {
            try
            {
                using (var reader = new BinaryReader(File.OpenRead(path)))
                    Walk(reader, reader.BaseStream.Length);
            }
            catch (Exception)
            {
                width = height = null;
            }
        }

        private void Walk(BinaryReader reader, long end)
        {
            while (width == null && reader.BaseStream.Position + 8 <= end)
            {
                long start = reader.BaseStream.Position;
                long size = ReadUInt32(reader);
                string type = Encoding.ASCII.GetString(reader.ReadBytes(4));
                if (size == 1) size = (long)(((ulong)ReadUInt32(reader) << 32) | ReadUInt32(reader));
                else if (size == 0) size = end - start;
                if (size < 8) return;
                if (type == "moov" || type == "trak")
                {
                    Walk(reader, start + size);
                }
                else if (type == "tkhd")
                {
                    reader.BaseStream.Position = start + size - 8;
                    uint w = ReadUInt32(reader) >> 16, h = ReadUInt32(reader) >> 16;
                    if (w > 0 && h > 0) { width = w; height = h; }
                }
                reader.BaseStream.Position = start + size;
            }
        }

        private static uint ReadUInt32(BinaryReader reader)
        {
            byte[] b = reader.ReadBytes(4);
            return (uint)(b[0] << 24 | b[1] << 16 | b[2] << 8 | b[3]);
        }
    }

    public class ShellProperty<T>
    {
        internal ShellProperty(T value) { Value = value; }

        public T Value { get; private set; }

        public object ValueAsObject { get { return Value; } }
    }
}
