using System.Collections.Generic;
using MileNor.Core.Models;
using MileNor.Core.Structs;
using MileNor.Playbook.Core.Template;

namespace MileNor.Playbook.Forms
{
	/// <summary>
	/// Dialog that picks a PowerPoint template of the given PowerPoint template libraries and the
	/// new presentation that the active document is converted into.
	/// </summary>
	public class ConvertDocumentToPowerPointForm : ConvertDocumentTemplateForm
	{
		/// <summary>
		/// Private so the dialog is only opened through TryGetConvertOptions.
		/// </summary>
		private ConvertDocumentToPowerPointForm(IEnumerable<JALRITECLibrary> libraries)
			: base(libraries, PowerPointTemplateService.GetLibraryTemplateItems, OfficeSettingTypes.GetExtensionFilterBySettingType(OfficeSettingTypes.PowerPoint), false)
		{
			Text = "Convert to PowerPoint";
		}

		/// <summary>
		/// Shows the dialog and, on Convert, returns the chosen template and presentation.
		/// </summary>
		public static bool TryGetConvertOptions(IEnumerable<JALRITECLibrary> libraries, out ConvertOptions options)
		{
			using (var form = new ConvertDocumentToPowerPointForm(libraries))
			{
				return form.TryGetOptions(out options);
			}
		}
	}
}
