/*
 * Declares an empty public class with no members or behavior.
 */
namespace LanviTix.WoVIntegration.Startup
{
    public class GoDiagramLicensor
    {
    }
}
