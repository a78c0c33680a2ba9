namespace MileNor.Playbook.Addin
{
    /// <summary>
    /// Activity codes that the add-in module reports through IActivityService.AddActivity.
    /// Startup is 0, the opened-plugin activity that ActivityService skips on an automated launch.
    /// </summary>
    static class AddinActivityType
    {
        public const int Startup = 0;
    }
}
