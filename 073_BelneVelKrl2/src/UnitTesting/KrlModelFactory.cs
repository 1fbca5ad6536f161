/*
 * Hands out one lazily created KrlModel: the first GetOrCreateModel call builds it from the given
 * error strategy and provider, and every later call returns that same instance without using its
 * arguments. Disposing the factory disposes the model.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using BelneVel.Krl2.ErrorHandling;
using BelneVel.Krl2.Interfaces;

namespace BelneVel.Krl2.UnitTesting
{
    [ExcludeFromCodeCoverage]
    public class KrlModelFactory : IKrlModelFactory
    {
        private bool disposed;
        private KrlModel model;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public KrlModel GetOrCreateModel(ErrorStrategy errorStrategy, ISystemModulesProvider systemModulesProvider)
        {
            // The last argument is true exactly when a provider was supplied.
            return this.model ?? (this.model = new KrlModel(errorStrategy, systemModulesProvider, null, systemModulesProvider != null));
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    this.model?.Dispose();
                }
            }
            // Set outside the check, so repeated Dispose calls do nothing more.
            this.disposed = true;
        }
    }
}
