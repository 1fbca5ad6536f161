namespace BelneVel.Dtms.Common.Interfaces.Common
{
    /// <summary>
    /// Marks a DTM whose configuration is exported to the controller.
    /// </summary>
    public interface IExportsConfiguration
    {
    }
}
