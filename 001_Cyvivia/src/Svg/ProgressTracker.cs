using System.Collections.Generic;
using System.ComponentModel;

/// <summary>
/// Maps each stage's own 0..100 progress into its share of the overall 0..100 and raises
/// ProgressChanged with the overall value; the stage name is the event's user state.
/// </summary>
internal class ProgressTracker
{
    private readonly Dictionary<string, KeyValuePair<int, int>> _stages = new Dictionary<string, KeyValuePair<int, int>>();

    public event ProgressChangedEventHandler ProgressChanged;

    public object Owner { get; set; }

    /// <summary>
    /// Progress is only worked out while someone listens.
    /// </summary>
    public bool IsEnabled
    {
        get { return ProgressChanged != null; }
    }

    public void ClearStages()
    {
        _stages.Clear();
    }

    public void AddStage(string stage, int startPercent, int endPercent)
    {
        _stages[stage] = new KeyValuePair<int, int>(startPercent, endPercent);
    }

    public void ReportProgress(object sender, int stagePercent, object userState, string stage)
    {
        KeyValuePair<int, int> range;
        if (!_stages.TryGetValue(stage, out range))
            return;

        // For example 50% of a stage spanning 20..100 is 60% overall.
        int overall = range.Key + (range.Value - range.Key) * stagePercent / 100;
        ProgressChangedEventHandler handler = ProgressChanged;
        if (handler != null)
            handler(sender ?? Owner, new ProgressChangedEventArgs(overall, userState ?? stage));
    }

    public void ReportStageProgress(int stagePercent, string stage)
    {
        ReportProgress(Owner, stagePercent, null, stage);
    }

    public void CompleteStage(string stage)
    {
        ReportProgress(Owner, 100, null, stage);
    }
}
