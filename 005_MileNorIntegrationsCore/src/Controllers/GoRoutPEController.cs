/*
 * Supplies GoRout upload options from GoRoutExportPEForm, leaving login, rendering and upload to
 * the base GoRout controller.
 */
using MileNor.Integrations.Core.Forms;
using MileNor.Integrations.Core.Models.GoRout;
using System.Collections.Generic;

namespace MileNor.Integrations.Core.Controllers
{
    public class GoRoutPEController : GoRoutController
    {
        protected override bool TryGetUploadOptions(string name, int count, IEnumerable<Practice> practices, out GoRoutUploadOptions options)
        {
            return GoRoutExportPEForm.TryGetUploadOptions(name, count, practices, out options);
        }
    }
}
