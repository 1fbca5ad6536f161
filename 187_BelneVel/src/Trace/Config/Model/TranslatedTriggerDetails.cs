namespace BelneVel.Trace.Config.Model
{
    /// <summary>
    /// A trigger offered by a trace feature for the selected module and axes.
    /// </summary>
    public class TranslatedTriggerDetails : TriggerDetails
    {
    }
}
