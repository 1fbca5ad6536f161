namespace LanviTix.ObjectStoreMagic.Contracts
{
    using System.Threading;

    public static class ProjectIntegrationExtensions
    {
        /// <summary>
        /// Requests code generation for the whole project without progress reports and without
        /// cancellation.
        /// </summary>
        public static void RequestCodeGeneration(this IProjectIntegration projectIntegration, bool immediate, bool throwOnFail)
        {
            projectIntegration.RequestCodeGeneration(immediate, throwOnFail, null, CancellationToken.None);
        }
    }
}
