using Ab3d.PowerToys.Extensions;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace MileNor.Core.Activity
{
	public class DownloadRequest
	{
		[JsonProperty("key")]
		public string Key { get; set; }

		[JsonProperty("productId")]
		public int ProductId { get; set; }

		[JsonProperty("officeApp")]
		public string OfficeApp { get; set; }

	}

	public class DownloadLink
	{
		[JsonProperty("downloadId")]
		public int DownloadId { get; set; }

		[JsonProperty("name")]
		public string Name { get; set; }

		[JsonProperty("description")]
		public string Description { get; set; }

		[JsonProperty("descriptionRtf")]
		public string DescriptionRtf { get; set; }

		[JsonProperty("instructionsUrl")]
		public string InstructionsUrl { get; set; }

		[JsonProperty("plainText")]
		public string PlainText { get; set; }

		[JsonProperty("fileName")]
		public string FileName { get; set; }

		[JsonProperty("folderType")]
		public string FolderType { get; set; }

		[JsonProperty("noteGroups")]
		public IEnumerable<DownloadReleaseNote> NoteGroups { get; set; }

		/// <summary>
		/// Builds an RTF document. NoteGroups and every group's Notes must be non-null. Groups and
		/// notes are written in enumeration order, and Sort is not applied here.
		/// </summary>
		public string GetReleaseNotesAsRTF()
		{

			StringBuilder sb = new StringBuilder();

				// 	header
				sb.AppendLine(@"{\rtf1\ansi\ansicpg1252\deff0\nouicompat\deflang1033{\fonttbl{\f0\fnil\fcharset0 Calibri;}{\f1\fnil\fcharset2 Symbol;}}{\*\generator Riched20 10.0.19041}\viewkind4\uc1 ");


			// title
			sb.Append(@"\pard\sa200\sl276\slmult1\b\f0\fs28 ");
			// Text goes in as-is, so a backslash or brace in Name, NoteType or a note is read as
			// RTF markup.
			sb.Append(Name);
			// Font sizes are in half-points: fs28 is 14 pt, fs24 is 12 pt and fs22 is 11 pt.
			sb.AppendLine(@"\fs24\par");

			// 	grouping
			foreach (DownloadReleaseNote group in NoteGroups)
				{
					//group name
					sb.Append(@"\pard\sa200\sl276\slmult1\b\fs24 ");
					sb.Append(group.NoteType);
					sb.AppendLine(@"\par");
					sb.AppendLine();

					//notes in group
					var notes = group.Notes.ToArray();
					for (int i = 0; i < notes.Length; i++)
					{
						if (i == 0)
						{
							// Only the first note opens the bulleted paragraph with its indents.
							// Later notes reuse that formatting and add just the bullet, which
							// uses the Symbol font f1.
							sb.Append(@"\pard{\pntext\f1\'B7\tab}{\*\pn\pnlvlblt\pnf1\pnindent0{\pntxtb\'B7}}\fi-360\li720\sa200\sl240\slmult1\b0\fs22 ");
						}
						else
						{
							sb.Append(@"{\pntext\f1\'B7\tab}");
						}

						sb.Append(notes[i]);
						sb.AppendLine(@"\par");

					}
					sb.AppendLine();
					sb.AppendLine(@"\pard\sa200\sl276\slmult1\par\par");
				}

			sb.AppendLine("}");

			return sb.ToString();
		}

		[JsonProperty("hasReleaseNotes")]
		public bool HasReleaseNotes { get; set; } = false;

		[JsonProperty("downloadUrl")]
		public string DownloadUrl { get; set; }

	}

	public class DownloadReleaseNote
	{
		[JsonProperty("noteType")]
		public string NoteType { get; set; }

		[JsonProperty("sort")]
		public int Sort { get; set; }

		[JsonProperty("notes")]
		public IEnumerable<string> Notes { get; set; }
	}
}
