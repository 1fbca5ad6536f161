using System;
using JetBrains.Annotations;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.InspectionFunctionApi.Contracts.ReadOnlySyritiaComponents;
using BelneVel.InspectionFunctionApi.V0_2_0.Contracts;

namespace BelneVel.InspectionFunctionApi.V0_2_0
{
    /// <summary>
    /// Wraps a dependency container so inspection functions get only read-only views of the
    /// solution and the global object store.
    /// </summary>
    public class InspectionFunctionDataProvider : IInspectionFunctionDataProvider
    {
        #region Private Fields

        private readonly IContainer container;

        #endregion

        #region Constructors

        public InspectionFunctionDataProvider([NotNull] IContainer container)
        {
            // The container is required here, so the later null checks in the getters never fail
            // for an instance built through this constructor.
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }

            this.container = container;
        }

        #endregion

        #region Public Members

        /// <summary>
        /// Gets the read-only access to the data container (e.g the solution)
        /// </summary>
        /// <returns>The read-only access to the data container, or null if it could not be resolved.</returns>
        public IReadOnlySolution GetSolution()
        {
            IReadOnlySolution result = null;
            if (this.container != null)
            {
                // Resolution is delegated to the container. Whatever it yields for the read-only
                // solution type is passed on, and null means no solution is available.
                result = this.container.Resolve<IReadOnlySolution>();
                if (result != null)
                {
                    return result;
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the read-only access to the global data container.
        /// </summary>
        /// <returns>The read-only access to the global data container, or null if it could not be resolved.</returns>
        public IReadOnlyObjectStore GetObjectStore()
        {
            IReadOnlyObjectStore result = null;
            if (this.container != null)
            {
                // Read-only object store access is resolved the same way as the solution. Callers
                // must handle a null result.
                result = this.container.Resolve<IReadOnlyObjectStore>();
                if (result != null)
                {
                    return result;
                }
            }

            return null;
        }

        #endregion
    }
}
