/*
 * Registers the basis robot-programming commands as inline forms, each with a factory and one or
 * more provider keys, and decides which statements this technology can import. The constructor
 * stores the configuration first and then registers the forms. The sealed AddInlineForm override
 * applies the configuration's filter, and the HOP version, IO consolidation and remote-command
 * settings decide which forms are registered at all. GetImportHandler lets the base class claim
 * statements first, and only then tries a technology-info lookup and four single-statement
 * importers. GetTechnologyInfo maps one statement to an inline form name and a provider key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Landalia.TechnologyCore.ExpertTechnologies;
using Landalia.TechnologyCore.InlineForms;
using Landalia.TechnologyCore.Utils;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;

namespace Landalia.TechnologyCore
{
    /// <summary>
    /// Implements provided <see cref="TechnologyName"/> based robot programming commands and
    /// its belonging inline forms and external service providers.
    /// </summary>
    [TechnologyName(TechnologyName)]
    public class TpBasis : Technology, IExpertTechnology
    {
        /// <summary>
        /// TechnologyName constant containing the name of the technology.
        /// </summary>
        public const string TechnologyName = "BasisTech";

        /// <summary>
        /// Creates a new instance of the <see cref="TpBasis"/> class with <see cref="TpBasisConfiguration"/>.
        /// </summary>
        public TpBasis() : this(new TpBasisConfiguration())
        {
        }

        /// <summary>
        /// Creates a new instance of the <see cref="TpBasis"/> class with the specified <see cref="TpBasisConfiguration"/>.
        /// </summary>
        /// <param name="configuration">The configuration for the technology.</param>
        public TpBasis([NotNull] ITpBasisConfiguration configuration)
        {
            // This must stay the first step. Every AddInlineForm call below goes through the
            // override in this class, which reads Configuration.Filter, so registering a form
            // before this assignment would dereference a null Configuration.
            Configuration = configuration ?? throw new ArgumentNullException(nameof(configuration));

            // Forms are registered as factories rather than instances. The movement forms and
            // several others receive the configuration as well as this technology, while the
            // trace, wait, comment and IO forms receive only the technology.
            AddInlineForm(LinInlineForm.Identifier,
                          () => new LinInlineForm(this, configuration),
                          "belnevel.basistech.inlineforms.movement.old/lin");

            AddInlineForm(PtpInlineForm.Identifier,
                          () => new PtpInlineForm(this, configuration),
                          "belnevel.basistech.inlineforms.movement.old/ptp");

            AddInlineForm(CircInlineForm.Identifier,
                          () => new CircInlineForm(this, configuration),
                          "belnevel.basistech.inlineforms.movement.old/circ");

            AddInlineForm(SLinInlineForm.Identifier,
                          () => new SLinInlineForm(this, configuration),
                          "belnevel.basistech.inlineforms.movement.spline/slin");

            AddInlineForm(SPtpInlineForm.Identifier,
                          () => new SPtpInlineForm(this, configuration),
                          "belnevel.basistech.inlineforms.movement.spline/sptp");

            AddInlineForm(SCircInlineForm.Identifier,
                          () => new SCircInlineForm(this, configuration),
                          "belnevel.basistech.inlineforms.movement.spline/scirc");

            AddInlineForm(SplInlineForm.Identifier,
                          () => new SplInlineForm(this, configuration),
                          "belnevel.basistech.inlineforms.movement.spline/spl");

            // The HOP form exists only when a HOP version is set. The parameterless
            // TpBasisConfiguration starts at HopVersion.Hop, but one built by FromVersion for a
            // controller below 8.6.6 gets None and so has no HOP form.
            if (configuration.HopVersion != HopVersion.None)
            {
                AddInlineForm(HopInlineForm.Identifier,
                              () => new HopInlineForm(this, configuration),
                              "belnevel.basistech.inlineforms.movement.hop");
            }

            AddInlineForm(TraceInlineForm.Identifier,
                          () => new TraceInlineForm(this),
                          "belnevel.basistech.inlineforms.traceonoff");

            AddInlineForm(WaitSecInlineForm.Identifier,
                          () => new WaitSecInlineForm(this),
                          "belnevel.basistech.inlineforms.logics.wait");

            AddInlineForm(WaitForInlineForm.Identifier,
                          () => new WaitForInlineForm(this),
                          "belnevel.basistech.inlineforms.logics.waitfor");

            // Because the method group is passed, the motion-mode parameters are read from
            // Configuration.AvailableMotionModes each time the factory runs, not once here.
            AddInlineForm(MotionModeInlineForm.Identifier,
                          CreateMotionModeInlineForm,
                          "belnevel.basistech.inlineforms.movementparams.motionmodes");

            // One comment form serves both the plain comment and the date-time comment provider
            // keys.
            AddInlineForm(CommentInlineForm.Identifier,
                          () => new CommentInlineForm(this),
                          "belnevel.basistech.inlineforms.comments.comment",
                          "belnevel.basistech.inlineforms.comments.datetimecomment");

            // With consolidation, one IO form answers the out, synout and synpulse keys. Without
            // it, three separate forms cover those keys plus the pulse key, which the consolidated
            // branch does not register.
            if (configuration.ConsolidateIoInlineForms)
            {
                AddInlineForm(IoInlineForm.Identifier,
                              () => new IoInlineForm(this),
                              "belnevel.basistech.inlineforms.logics.out.out",
                              "belnevel.basistech.inlineforms.logics.out.synout",
                              "belnevel.basistech.inlineforms.logics.out.synpulse");
            }
            else
            {
                AddInlineForm(OutInlineForm.Identifier,
                              () => new OutInlineForm(this),
                              "belnevel.basistech.inlineforms.logics.out.out");

                AddInlineForm(PulseInlineForm.Identifier,
                              () => new PulseInlineForm(this),
                              "belnevel.basistech.inlineforms.logics.out.pulse");

                AddInlineForm(TriggerInlineForm.Identifier,
                              () => new TriggerInlineForm(this),
                              "belnevel.basistech.inlineforms.logics.out.synout",
                              "belnevel.basistech.inlineforms.logics.out.synpulse");
            }

            // The timer form is registered under both the blending and the no-blending timer keys.
            AddInlineForm(TimerInlineForm.Identifier,
                          () => new TimerInlineForm(this, configuration),
                          "belnevel.basistech.inlineforms.logics.timer",
                          "belnevel.basistech.inlineforms.logics.noblendingtimer");

            AddInlineForm(AnalogStaticInlineForm.Identifier,
                          () => new AnalogStaticInlineForm(this),
                          "belnevel.basistech.inlineforms.analog.static");

            AddInlineForm(AnalogDynamicInlineForm.Identifier,
                          () => new AnalogDynamicInlineForm(this),
                          "belnevel.basistech.inlineforms.analog.dynamic");

            AddInlineForm(SplineBlockInlineForm.Identifier,
                          () => new SplineBlockInlineForm(this, configuration),
                          "belnevel.basistech.inlineforms.movement.splblock");

            AddInlineForm(PtpSplineBlockInlineForm.Identifier,
                          () => new PtpSplineBlockInlineForm(this, configuration),
                          "belnevel.basistech.inlineforms.movement.ptpsplblock");

            AddInlineForm(EnterSpaceInlineForm.Identifier,
                          () => new EnterSpaceInlineForm(this, configuration),
                          "belnevel.basistech.inlineforms.roboteam.enterspace");

            AddInlineForm(ExitSpaceInlineForm.Identifier,
                          () => new ExitSpaceInlineForm(this, configuration),
                          "belnevel.basistech.inlineforms.roboteam.exitspace");

            AddInlineForm(ProgSyncInlineForm.Identifier,
                          () => new ProgSyncInlineForm(this, configuration),
                          "belnevel.basistech.inlineforms.roboteam.progsync");

            // The remote wait and start forms appear only when remote commands are enabled, and
            // the parameterless configuration leaves them off.
            if (configuration.EnableRemoteCommands)
            {
                AddInlineForm(RemoteWaitInlineForm.Identifier,
                              () => new RemoteWaitInlineForm(this, configuration),
                              "belnevel.basistech.inlineforms.roboteam.remote/wait");

                AddInlineForm(RemoteStartInlineForm.Identifier,
                              () => new RemoteStartInlineForm(this, configuration),
                              "belnevel.basistech.inlineforms.roboteam.remote/start");
            }

            AddInlineForm(GeoLinkInlineForm.Identifier,
                          () => new GeoLinkInlineForm(this, configuration),
                          "BelneVel.BasisTech.InlineForms.RoboTeam.GeoLink");
        }

        /// <summary>
        /// Gets the configuration for the <see cref="TpBasis"/> technology.
        /// </summary>
        [NotNull]
        public ITpBasisConfiguration Configuration { get; }

        /// <inheritdoc/>
        public override IKrlImportHandler GetImportHandler(IKrlContext context)
        {
            // The base handler gets first claim. The checks below run only when it declares itself
            // not responsible, and it is returned unchanged when none of them match.
            var importHandler = base.GetImportHandler(context);

            if (!importHandler.IsResponsible)
            {
                string responsibleInlineFormName;
                string commandName;
                string additionalInfo;
                // Looks at the statement sequence rather than only the primary statement. It
                // returns a statement count and, through the out parameters, a command name,
                // additional info and a responsible inline form name.
                var statementCount = KrlImportUtils.GetTechnologyInfo(context.Statements, out commandName, out additionalInfo, out responsibleInlineFormName);

                if (statementCount > 0)
                {
                    // A positive count is not enough on its own: a handler is built only when
                    // GetName resolves those three values to a non-null form name.
                    var name = GetName(commandName, additionalInfo, responsibleInlineFormName);
                    if (name != null)
                    {
                        // The import is deferred into the lambda, which captures the context and
                        // the count. When the handler runs, exactly the first statementCount
                        // statements go to CreateAndImport; for example, a count of 3 imports
                        // statements 0 to 2.
                        return new KrlImportHandler
                        {
                            StatementImportCount = statementCount,
                            Technology = this,
                            ResponsibleInlineFormName = name,
                            ImportHandler = () => CreateAndImport(name, context.Statements.Take(statementCount))
                        };
                    }
                }

                // The remaining checks inspect only the primary statement and run in the order
                // Out, Pulse, MotionMode, Timer, with the first match winning. Each consumes
                // exactly one statement and passes a fixed form name to CreateAndImport.
                if (OutParameterImporter.CanImport(context.PrimaryStatement))
                {
                    return new KrlImportHandler
                    {
                        StatementImportCount = 1,
                        Technology = this,
                        ResponsibleInlineFormName = "Out",
                        ImportHandler = () => CreateAndImport("Out", context.Statements.Take(1))
                    };
                }

                if (PulseParameterImporter.CanImport(context.PrimaryStatement))
                {
                    return new KrlImportHandler
                    {
                        StatementImportCount = 1,
                        Technology = this,
                        ResponsibleInlineFormName = "Pulse",
                        ImportHandler = () => CreateAndImport("Pulse", context.Statements.Take(1))
                    };
                }

                if (MotionModeParameterImporter.CanImport(context.PrimaryStatement))
                {
                    return new KrlImportHandler
                    {
                        StatementImportCount = 1,
                        Technology = this,
                        ResponsibleInlineFormName = "MotionMode",
                        ImportHandler = () => CreateAndImport("MotionMode", context.Statements.Take(1))
                    };
                }

                if (TimerParameterImporter.IsTimerStatement(context.PrimaryStatement))
                {
                    return new KrlImportHandler
                    {
                        StatementImportCount = 1,
                        Technology = this,
                        ResponsibleInlineFormName = "Timer",
                        ImportHandler = () => CreateAndImport("Timer", context.Statements.Take(1))
                    };
                }
            }

            return importHandler;
        }

        /// <inheritdoc />
        public TechnologyInfo GetTechnologyInfo(IKrlStatement statement)
        {
            // Checks run in a fixed order and the first match wins. Every recognised case covers
            // one statement and pairs an upper-case inline form name with a provider key that the
            // constructor also registers.
            if (statement is IKrlWaitSecStatement)
            {
                return new TechnologyInfo
                {
                    StatementCount = 1,
                    TechnologyName = Name,
                    InlineFormName = "WAITSEC",
                    Provider = "belnevel.basistech.inlineforms.logics.wait"
                };
            }

            // Only an assignment whose target name is exactly $OUT matches. The comparison is
            // case-sensitive, so any other spelling falls through to the later checks.
            if (statement is IKrlAssignment assignment && assignment.IdReference.Name == "$OUT")
            {
                return new TechnologyInfo
                {
                    StatementCount = 1,
                    TechnologyName = Name,
                    InlineFormName = "OUT",
                    Provider = "belnevel.basistech.inlineforms.logics.out.out"
                };
            }

            if (TimerParameterImporter.IsTimerStatement(statement))
            {
                return new TechnologyInfo
                {
                    StatementCount = 1,
                    TechnologyName = Name,
                    InlineFormName = "TIMER",
                    Provider = "belnevel.basistech.inlineforms.logics.timer"
                };
            }

            // An empty line counts as a comment statement only when it carries a comment element;
            // a blank line with no comment is not classified here.
            if (statement is IKrlEmptyLine emptyLine && emptyLine.CommentElement != null)
            {
                return new TechnologyInfo
                {
                    StatementCount = 1,
                    TechnologyName = Name,
                    InlineFormName = "COMMENT",
                    Provider = "belnevel.basistech.inlineforms.comments.comment"
                };
            }

            if (EnterSpaceParameterImporter.IsEnterSpaceStatement(statement))
            {
                return new TechnologyInfo
                {
                    StatementCount = 1,
                    TechnologyName = Name,
                    InlineFormName = "ENTERSPACE",
                    Provider = "belnevel.basistech.inlineforms.roboteam.enterspace"
                };
            }

            if (ExitSpaceParameterImporter.IsExitSpaceStatement(statement))
            {
                return new TechnologyInfo
                {
                    StatementCount = 1,
                    TechnologyName = Name,
                    InlineFormName = "EXITSPACE",
                    Provider = "belnevel.basistech.inlineforms.roboteam.exitspace"
                };
            }

            if (ProgSyncParameterImporter.IsProgSyncStatement(statement))
            {
                return new TechnologyInfo
                {
                    StatementCount = 1,
                    TechnologyName = Name,
                    InlineFormName = "PROGSYNC",
                    Provider = "belnevel.basistech.inlineforms.roboteam.progsync"
                };
            }

            // Unrecognised statements get TechnologyInfo.Empty rather than null.
            return TechnologyInfo.Empty;
        }

        /// <inheritdoc/>
        public override IEnumerable<IMotionInlineForm> GetInlineForms(Motion targetMotion)
        {
            // Resolves the form registered under the motion's string form, so registered
            // identifiers must equal that text. The iterator yields exactly one item.
            yield return GetInlineForm<IMotionInlineForm>(targetMotion.ToString());
        }

        /// <inheritdoc/>
        protected sealed override void AddInlineForm(string name, Func<IInlineForm> factory, params string[] providerKeys)
        {
            // A null name is rejected before the filter runs, because the filter receives the name
            // as its argument.
            if (name == null)
            {
                throw new ArgumentNullException(nameof(name));
            }

            // A null filter admits every form. Otherwise, any form whose name the filter rejects
            // is silently left unregistered; for example, a filter that returns false for the HOP
            // form's identifier drops that form even when a HOP version is configured.
            if ((Configuration.Filter == null) || 
                Configuration.Filter(name))
            {
                base.AddInlineForm(name, factory, providerKeys);
            }
        }

        private IInlineForm CreateMotionModeInlineForm()
        {
            // ToArray materialises the parameter sequence, so the form gets a fixed set rather
            // than a lazy query.
            var motionModeParameters = GetMotionModeParameters().ToArray();
            return new MotionModeInlineForm(this, motionModeParameters);
        }

        private IEnumerable<ICommandParameter> GetMotionModeParameters()
        {
            // A non-null but empty list selects the parameterless ForMotionMode overload, while a
            // non-empty list, or a null one, is passed through. The parameterless configuration
            // starts with an empty list and so takes the first branch.
            if ((Configuration.AvailableMotionModes != null) &&
                !Configuration.AvailableMotionModes.Any())
            {
                return ParameterBuilder.ForMotionMode();
            }

            return ParameterBuilder.ForMotionMode(Configuration.AvailableMotionModes);
        }
    }
}
