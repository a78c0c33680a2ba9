namespace MileNor.Integrations.Core.Controllers
{
    /// <summary>
    /// The PowerPoint drawing batch: PowerPoint needs no application state or stencils kept for
    /// the batch, so it holds only the shared caches of DrawingBatch.
    /// </summary>
    public class PowerPointDrawingBatch : DrawingBatch
    {
    }
}
