namespace BelneVel.Dtms.Base.UserInterface.SimpleControls
{
    /// <summary>
    /// A bold section caption; its Name is the resource key of its text.
    /// </summary>
    public interface IDtmCaption : IDtmControl
    {
    }
}
