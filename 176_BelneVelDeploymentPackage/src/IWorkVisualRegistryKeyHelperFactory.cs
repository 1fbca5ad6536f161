/*
 * Creates IWorkVisualRegistryKeyHelper instances, which are IDisposable and should be disposed
 * after use.
 */
namespace BelneVel.DeploymentPackage
{

    public interface IWorkVisualRegistryKeyHelperFactory
    {

        IWorkVisualRegistryKeyHelper CreateWorkVisualRegistryKeyHelper();

    }

}
