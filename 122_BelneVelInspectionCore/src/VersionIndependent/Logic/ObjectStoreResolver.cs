namespace BelneVel.InspectionCore.VersionIndependent.Logic
{
    using Syritia.Components;
    using Syritia.ObjectStore;
    using BelneVel.CoreUtil.DependencyInjection;
    using BelneVel.InspectionCore.VersionIndependent.Contracts.Operation;
    using BelneVel.InspectionFunctionApi.Contracts.ReadOnlySyritiaComponents;
    using BelneVel.InspectionFunctionApi.Implementation.ReadOnlySyritiaComponents;

    /// <summary>
    /// Resolves the object store
    /// </summary>
    /// <seealso cref="BelneVel.InspectionCore.VersionIndependent.Contracts.Operation.IObjectStoreResolver" />
    public class ObjectStoreResolver : IObjectStoreResolver
    {
        private readonly ISyritiaComponentFramework syritiaComponentFramework;

        public ObjectStoreResolver(ISyritiaComponentFramework syritiaComponentFramework)
        {
            this.syritiaComponentFramework = syritiaComponentFramework;
        }

        /// <summary>
        /// Gets the container with read only data like object store or read only solution driver.
        /// </summary>
        /// <returns>A container with basic read only data</returns>
        public IContainer GetContainerWithReadOnlyData()
        {
            var container = new Container();

            // When no object store service is available, the container is returned empty with
            // nothing registered.
            var objectStore = this.syritiaComponentFramework.GetService(typeof(IObjectStore)) as IObjectStore;
            if (objectStore != null)
            {
                var readOnlyObjectstore = new ReadOnlyObjectStore(objectStore);
                container.Register<IReadOnlyObjectStore>(readOnlyObjectstore);
                // The read-only solution shares the same read-only store instance that was
                // registered just above.
                container.Register<IReadOnlySolution>(new ReadOnlySolution(objectStore.Solution, readOnlyObjectstore));
            }

            return container;
        }
    }
}
