using System;

namespace BelneVel.Krl2.DataModel
{
    /// <summary>
    /// A set of changes that can be committed or reverted.
    /// </summary>
    public interface ITransaction : IDisposable
    {
        /// <summary>
        /// Disposing is part of the contract, so callers can scope a transaction with using.
        /// </summary>
        void Commit();

        /// <summary>
        /// Drops pending changes rather than applying them.
        /// </summary>
        void Revert();
    }
}
