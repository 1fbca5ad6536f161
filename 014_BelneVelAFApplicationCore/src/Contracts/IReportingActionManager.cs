/*
 * Exposes the list of reporting action providers; AddProvider registers one, and its argument is
 * marked NotNull.
 */
namespace BelneVel.AFApplicationCore.Contracts
{
    using System.Collections.Generic;
    using Reporting;
    using JetBrains.Annotations;

    public interface IReportingActionManager
    {
        /// <summary> Gets providers. </summary>
        IList<IReportingActionProvider> Providers { get; }

        void AddProvider([NotNull] IReportingActionProvider provider);
    }
}
