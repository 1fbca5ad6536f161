namespace BelneVel.DeploymentPackage
{
    /// <summary>
    /// Creates a new <see cref="WorkVisualRegistryKeyHelper"/> on each call.
    /// </summary>
    public class WorkVisualRegistryKeyHelperFactory : IWorkVisualRegistryKeyHelperFactory
    {
        public IWorkVisualRegistryKeyHelper CreateWorkVisualRegistryKeyHelper()
        {
            return new WorkVisualRegistryKeyHelper();
        }
    }
}
