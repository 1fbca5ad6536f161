namespace BelneVel.Dtms.Base.UserInterface.SimpleControls
{
    /// <summary>
    /// A label whose tooltip is shown as given, without localization.
    /// </summary>
    public interface IDtmUnlocalizedLabel : IDtmLabel
    {
    }
}
