/*
 * Supplies the statement commands for the basis technology: a fixed set of dedicated create
 * commands first, then a generic inline-form command for each remaining inline form name the
 * TpBasis technology reports. The specialCommands set, built once in the constructor, filters out
 * names that already have a dedicated command, so they are not listed twice. Because GetCommands
 * is an iterator, each enumeration creates fresh command instances and a new technology instance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using LanviTix.ProgrammingCore;
using LanviTix.Programming.TechnologyCore.Commands;

namespace LanviTix.Programming.TechnologyCore.TpBasis
{
    /// <summary>
    /// A statement command provider that returns motion commands.
    /// </summary>
    [Export(typeof(IStatementCommandProvider))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class TpBasisStatementCommandProvider : IStatementCommandProvider
    {
        /// <summary>
        /// A set with motion forms which are supported and need to be filtered.
        /// </summary>
        private readonly HashSet<string> specialCommands;

        /// <summary>
        /// Initializes a new instance of the <see cref="TpBasisStatementCommandProvider" /> class.
        /// </summary>
        public TpBasisStatementCommandProvider()
        {
            // Matching ignores case, so a form reported as "Lin" or "waitsec" is filtered just
            // like "LIN" or "WAITSEC".
            specialCommands = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
            {
                "PTP",
                "LIN",
                "CIRC",
                "SPTP",
                "SLIN",
                "SCIRC",
                "SPL",
                "SPLINE",
                "PTPSPLINE",
                "WAITSEC",
                "TIMER",
                "COMMENT",
                "HOP",
                "OUT",
                "PULSE",
                "MOTIONMODE",
                "PROGSYNC",
                "ENTERSPACE",
                "EXITSPACE",
                "REMOTEWAIT",
                "REMOTESTART",
                "GEOLINK",
            };
        }

        /// <summary>
        /// Returns the commands.
        /// </summary>
        /// <returns>
        /// The commands.
        /// </returns>
        public IEnumerable<IStatementCommand> GetCommands()
        {
            // The dedicated commands are yielded in this fixed order, ahead of all generic
            // inline-form commands.
            yield return new CreateLinStatementCommand();
            yield return new CreatePtpStatementCommand();
            yield return new CreateCircStatementCommand();
            yield return new CreateHopStatementCommand();
            yield return new CreateSplStatementCommand();
            yield return new CreateSplineBlockStatementCommand();
            yield return new CreatePtpSplineBlockStatementCommand();
            yield return new CreateCommentStatementCommand();
            yield return new CreateWaitSecStatementCommand();
            yield return new CreateTimerStatementCommand();
            yield return new CreateOutStatementCommand();
            yield return new CreatePulseStatementCommand();
            yield return new CreateMotionModeStatementCommand();
            yield return new CreateProgSyncStatementCommand();
            yield return new CreateEnterWorkspaceStatementCommand();
            yield return new CreateExitWorkSpaceStatementCommand();
            yield return new CreateGeoLinkStatementCommand();

            // This instance is constructed without a configuration and is used only to read the
            // inline form names.
            var technology = new Landalia.TechnologyCore.TpBasis();

            foreach (var form in technology.GetInlineFormNames())
            {
                // A name in the set is skipped; any other name, e.g. one not listed above, gets a
                // generic command.
                if (!specialCommands.Contains(form))
                {
                    yield return CreateInlineFormStatement(form);
                }
            }
        }

        /// <summary>
        /// Creates the inline form statement.
        /// </summary>
        /// <param name="inlineForm">The inline form.</param>
        /// <returns>Statement command instance.</returns>
        private IStatementCommand CreateInlineFormStatement(string inlineForm)
        {
            // "BasisTech" is the same technology prefix the extension methods use when resolving
            // "BasisTech/<form>" identifiers.
            return new CreateInlineFormStatementCommand("BasisTech", inlineForm);
        }
    }
}
