using System;

namespace BelneVel.AtomsServices.Interfaces
{
    /// <summary>
    /// This is IDisposable, so use it in a using block; call Begin first unless it was obtained
    /// with autoStart set to true.
    /// </summary>
    public interface ILandaliaTransaction : IDisposable
    {
        #region methods

        /// <summary>
        /// Starts the transaction.
        /// </summary>
        void Begin();
        
        /// <summary>
        /// Commits the transaction.
        /// </summary>
        void Commit();

        /// <summary>
        /// Rollbacks the transaction.
        /// </summary>
        void Rollback();

        #endregion
    }
}
