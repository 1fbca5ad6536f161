using System;
using System.Collections.Generic;

namespace LanviTix.Utils.LockConditions
{
    /// <summary>
    /// Interface for lock conditions, which indicate whether a certain
    /// UI element should be locked or not.
    /// </summary>
    /// <remarks>
    /// This interface is a reinterpretation of the Specification Pattern,
    /// first described in the Domain Driven Design by Eric Evans.
    /// </remarks>
    public interface ILockCondition : IDisposable
    {
        #region Public Events

        /// <summary>
        /// Event is raised whenever the condition should be checked again.
        /// </summary>
        event EventHandler RequerySuggested;

        #endregion Public Events

        #region Public Properties

        /// <summary>
        /// Verifies, whether the condition is fulfilled.
        /// </summary>
        bool IsLocked { get; }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Provides a lock info about a disabled button.
        /// </summary>
        /// <returns>Returns a lock info as a dictionary. The key contains the disable reason for the button and the value, whether the button is locked or not.</returns>
        Dictionary<string, bool> GetLockInfo();

        /// <summary>
        /// Raises the <see cref="RequerySuggested"/> event.
        /// </summary>
        void RaiseRequerySuggested();

        #endregion Public Methods
    }
}
