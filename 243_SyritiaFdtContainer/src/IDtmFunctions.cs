namespace Syritia.Fdt.Container
{
    /// <summary>
    /// The functions a DTM offers to the frame application.
    /// </summary>
    public interface IDtmFunctions
    {
        IDtmStandardFunction GetStandardFunction(ApplicationID applicationId);
    }
}
