/*
 * Turns a .pptx or .vsdx file into a PlayFileIndex with one PlayPageIndex per slide or
 * non-background Visio page, holding shape text, notes and tags. Read picks the reader by
 * extension. Each reader walks pages, then recurses through nested shapes, sending every key/value
 * pair through AddTag, which keeps the first value per key and expands play-data keys into
 * PlayDataFields via PlayDataTagDecoder.
 */
using System;
using System.Collections.Generic;
using Aspose.Diagram;
using Aspose.Slides;
using Shape = Aspose.Diagram.Shape;

namespace MileNor.Core.Indexing
{
	/// <summary>
	/// IPlayFileReader on top of Aspose.Slides for .pptx and Aspose.Diagram
	/// for .vsdx. Walks a file's pages, shapes, text, slide tags and (Visio)
	/// user cells, and returns the neutral PlayFileIndex.
	/// </summary>
	public sealed class AsposePlayFileReader : IPlayFileReader
	{
		/// <summary>
		/// A read failure never escapes: its message goes to Error and the index is still returned.
		/// The extension is lowercased, so "Play.PPTX" takes the .pptx branch, while any other
		/// extension adds no pages.
		/// </summary>
		public PlayFileIndex Read(string path)
		{
			PlayFileIndex fileIndex = new PlayFileIndex
			{
				FilePath = path,
				FileName = System.IO.Path.GetFileNameWithoutExtension(path),
				Extension = System.IO.Path.GetExtension(path)?.ToLowerInvariant()
			};
			try
			{
				switch (fileIndex.Extension)
				{
					case ".pptx":
						ReadPowerPointFile(path, fileIndex);
						break;
					case ".vsdx":
						ReadVisioFile(path, fileIndex);
						break;
				}
			}
			catch (Exception ex)
			{
				// Pages are added as each one finishes, so a failure midway leaves the pages read
				// so far in the index next to the error.
				fileIndex.Error = ex.Message;
			}
			return fileIndex;
		}

		private static void ReadPowerPointFile(string filePath, PlayFileIndex index)
		{
			using (Presentation pres = new Presentation(filePath))
			{
				foreach (ISlide slide in pres.Slides)
				{
					PlayPageIndex pageIndex = new PlayPageIndex
					{
						PageName = slide.Name
					};
					// A notes failure is swallowed here, so the slide's tags and shape text are
					// still read.
					try
					{
						INotesSlide notesSlide = slide.NotesSlideManager?.NotesSlide;
						if (notesSlide?.NotesTextFrame != null)
						{
							pageIndex.Notes = notesSlide.NotesTextFrame.Text;
						}
					}
					catch
					{
					}
					// Slide tags are read before shape tags, so under AddTag's first-wins rule a
					// slide tag beats a shape tag with the same key.
					ReadSlideTags(slide, pageIndex);
					ReadPowerPointShapes(slide.Shapes, pageIndex);
					index.Pages.Add(pageIndex);
				}
			}
		}

		private static void ReadSlideTags(ISlide slide, PlayPageIndex page)
		{
			try
			{
				ITagCollection tagCollection = slide.CustomData?.Tags;
				if (tagCollection == null)
				{
					return;
				}
				foreach (KeyValuePair<string, string> tag in tagCollection)
				{
					if (!string.IsNullOrEmpty(tag.Key) && !string.IsNullOrEmpty(tag.Value))
					{
						AddTag(page, tag.Key, tag.Value);
					}
				}
			}
			catch
			{
			}
		}

		private static void ReadPowerPointShapes(IShapeCollection shapes, PlayPageIndex page)
		{
			for (int i = 0; i < shapes.Count; i++)
			{
				IShape shape = shapes[i];
				if (shape is IAutoShape autoShape && autoShape.TextFrame != null)
				{
					string text = autoShape.TextFrame.Text;
					if (!string.IsNullOrWhiteSpace(text))
					{
						page.TextContent.Add(text);
					}
				}
				if (shape.CustomData?.Tags != null)
				{
					foreach (KeyValuePair<string, string> tag in shape.CustomData.Tags)
					{
						AddTag(page, tag.Key, tag.Value);
					}
				}
				// Group members are walked recursively into the same page, so their text and tags
				// merge into the slide's flat lists.
				if (shape is IGroupShape groupShape)
				{
					ReadPowerPointShapes(groupShape.Shapes, page);
				}
			}
		}

		private static void ReadVisioFile(string filePath, PlayFileIndex index)
		{
			using (Diagram diag = new Diagram(filePath))
			{
				foreach (Aspose.Diagram.Page visioPage in diag.Pages)
				{
					// Background pages produce no PlayPageIndex.
					if (visioPage.Background == BOOL.True)
					{
						continue;
					}
					PlayPageIndex pageIndex = new PlayPageIndex
					{
						PageName = visioPage.Name
					};
					// Page user cells go in before shape cells, so they win when both use the same
					// key.
					ReadVisioPageUserCells(visioPage, pageIndex);
					ReadVisioShapes(visioPage.Shapes, pageIndex);
					index.Pages.Add(pageIndex);
				}
			}
		}

		private static void ReadVisioShapes(ShapeCollection shapes, PlayPageIndex page)
		{
			foreach (Shape shape in shapes)
			{
				if (shape.Text?.Value != null)
				{
					string text = shape.Text.Value.ToString();
					if (!string.IsNullOrWhiteSpace(text))
					{
						page.TextContent.Add(text.Trim());
					}
				}
				if (shape.Users != null)
				{
					foreach (User user in shape.Users)
					{
						if (user.NameU != null && user.Value?.Val != null)
						{
							AddTag(page, user.NameU, user.Value.Val);
						}
					}
				}
				if (shape.Shapes != null && shape.Shapes.Count > 0)
				{
					ReadVisioShapes(shape.Shapes, page);
				}
			}
		}

		private static void ReadVisioPageUserCells(Aspose.Diagram.Page visioPage, PlayPageIndex page)
		{
			try
			{
				PageSheet pageSheet = visioPage.PageSheet;
				if (pageSheet?.Users == null)
				{
					return;
				}
				foreach (User user in pageSheet.Users)
				{
					if (user.NameU != null && user.Value?.Val != null)
					{
						AddTag(page, user.NameU, user.Value.Val);
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// These keys are decoded into PlayDataFields and matched case-insensitively.
		/// PlayDataTagDecoder also treats them as JSON blobs, so their raw value never reaches
		/// Tags.
		/// </summary>
		private static readonly System.Collections.Generic.HashSet<string> PlayDataTagKeys = new System.Collections.Generic.HashSet<string>(System.StringComparer.OrdinalIgnoreCase)
		{
			"PlayData",
			"LantatraPlayData",
			"HudlIqPlayData"
		};

		/// <summary>
		/// Records a tag, decoding known play-data keys into PlayDataFields.
		/// A JSON blob is decoded but not also kept as a raw tag, since query
		/// tags must be plain values.
		/// </summary>
		private static void AddTag(PlayPageIndex page, string key, string value)
		{
			if (string.IsNullOrEmpty(key))
			{
				return;
			}
			// First value wins, so a later duplicate key is ignored. Any value that IsJsonBlob
			// flags, by its key or by its text, is left out of Tags.
			if (!page.Tags.ContainsKey(key) && !PlayDataTagDecoder.IsJsonBlob(key, value))
			{
				page.Tags[key] = value;
			}
			if (PlayDataTagKeys.Contains(key))
			{
				foreach (System.Collections.Generic.KeyValuePair<string, string> field in PlayDataTagDecoder.Decode(value))
				{
					// Empty decoded values are dropped and an existing field is never overwritten,
					// so the first play-data tag seen on the page fixes each field.
					if (!string.IsNullOrEmpty(field.Value) && !page.PlayDataFields.ContainsKey(field.Key))
					{
						page.PlayDataFields[field.Key] = field.Value;
					}
				}
			}
		}
	}
}
