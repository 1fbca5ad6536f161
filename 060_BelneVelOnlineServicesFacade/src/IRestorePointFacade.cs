using System;
using BelneVel.Contracts.RestorePoints;
using BelneVel.CoreUtil.ExceptionHandling;

namespace BelneVel.OnlineServicesFacade
{
    /// <summary>
    /// The facade to handle restore points
    /// </summary>
    public interface IRestorePointFacade : IDisposable
    {
        #region Public Methods and Operators

        /// <summary>
        /// Commits a restore point (see <see cref="RestorePoint.IsCommitted"/>).
        /// </summary>
        /// <param name="restorePoint">The restore point que mark as committed.</param>
        /// <returns>The committed restore point.</returns>
        RestorePoint CommitRestorePoint(RestorePoint restorePoint);

        /// <summary>
        /// Creates a restore point.
        /// </summary>
        /// <returns>The created restore point.</returns>
        RestorePoint CreateRestorePoint();

        /// <summary>
        /// Deletes a restore point.
        /// </summary>
        /// <param name="restorePoint">The restore point que delete.</param>
        void DeleteRestorePoint(RestorePoint restorePoint);

        /// <summary>
        /// Returns the list of prepared restore points
        /// </summary>
        RestorePoint[] GetPreparedRestorePoints();

        /// <summary>
        /// Returns the list of restore points.
        /// </summary>
        /// <returns>An array of restore points.</returns>
        RestorePoint[] GetRestorePoints();

        /// <summary>
        /// Prepares a restore point (see <see cref="RestorePoint.IsPrepared"/>).
        /// </summary>
        /// <returns>The prepared restore point.</returns>
        RestorePoint PrepareRestorePoint();

        /// <summary>
        /// Restores a restore point
        /// </summary>
        /// <param name="restorePoint">The restore point to restore.</param>
        void RestoreRestorePoint(RestorePoint restorePoint);

        #endregion
    }
}
