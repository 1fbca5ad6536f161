/*
 * Extends the shared logger contract with a single method that logs an exception under a given
 * title.
 */
using BelneVel.CoreUtil.Logging;
using System;

namespace BelneVel.InspectionCore.VersionIndependent.Contracts.Operation
{
    public interface IInspectionLogger : ILogger
    {
        #region Methods

        void WriteError(Exception exception, string title);
        #endregion Methods
    }
}
