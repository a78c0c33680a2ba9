using System;
using System.IO;
using System.Linq;
using MileNor.Core.Indexing;
using MileNor.Core.Models;
using MileNor.Core.Models.Settings;
using Xunit;

namespace MileNor.Tests.Office
{
    public class PlayLibrarySearchTests
    {
        // Stands in for reading the play files: each file's text is its name's.
        private class Reader : IPlayFileReader
        {
            public PlayFileIndex Read(string path)
            {
                var name = Path.GetFileNameWithoutExtension(path);
                var page = new PlayPageIndex { PageName = "Page-1" };
                page.TextContent.Add(name == "Blast" ? "Trips right blast" : "Twins left");
                return new PlayFileIndex { FilePath = path, FileName = name, Extension = Path.GetExtension(path), Pages = { page } };
            }
        }

        // The play library search: a play named as the query comes first, a play that only
        // mentions the words follows, and one without them is left out.
        [Fact]
        public void Search_PutsThePlayNamedAsTheQueryFirst()
        {
            var root = Path.Combine(Path.GetTempPath(), "milenor-index-" + Guid.NewGuid().ToString("N"));
            var library = Directory.CreateDirectory(Path.Combine(root, "Library")).FullName;
            foreach (var name in new[] { "Trips Right.pptx", "Blast.vsdx", "Counter.pptx" })
                File.WriteAllText(Path.Combine(library, name), "");
            try
            {
                using (var index = new PlayLibraryIndexService(() => new[] { new JALRITECLibrary(library) }, root,
                    () => Enumerable.Empty<JALRITECColumnSet>(), new Reader()))
                {
                    index.EnsureBuiltAsync().Wait();

                    var hits = index.Search("trips right");

                    Assert.Equal(new[] { "Trips Right", "Blast" }, hits.Select(h => h.File.FileName));
                    Assert.True(hits[0].ExactName);
                }
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }
    }
}
