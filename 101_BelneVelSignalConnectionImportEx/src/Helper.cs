using System;

namespace BelneVel.SignalConnection.ImportExportWizards
{
    /// <summary>
    /// Helpers of the wizard filters.
    /// </summary>
    internal static class Helper
    {
        /// <summary>
        /// The service <typeparamref name="T"/> of the component framework; throws
        /// ServiceNotFoundException when the program has none, since the filter cannot go on without it.
        /// </summary>
        internal static T GetService<T>(ImportExportWizardsComponent factory) where T : class
        {
            if (factory == null)
            {
                throw new ArgumentNullException(nameof(factory));
            }

            return factory.GetServiceSafe<T>();
        }
    }
}
