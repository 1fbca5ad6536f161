/*
 * Inserts a Hop motion statement from the AdditionalMotions group at position 100. In the
 * statement model, the new statement is initialized with "BasisTech/" followed by
 * HopInlineForm.Identifier. In the KRL editor, the BasisTech Hop inline form is created through
 * IInlineFormHandler and initialized from the KRL creation context. The code its KRL generator
 * produces is then returned.
 */
using System.ComponentModel.Composition;
using BelneVel.CoreUtil;
using Landalia.TechnologyCore;
using Landalia.TechnologyCore.InlineForms;
using LanviTix.Programming.Statements.Icons;
using LanviTix.Programming.Statements.Commands.Krl;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.Programming.TechnologyCore.Statements;
using Caliburn.Micro;
using Res = LanviTix.Programming.TechnologyCore.Properties.Resources;

namespace LanviTix.Programming.TechnologyCore.Commands
{
    [CommandLocation("AdditionalMotions", 100)]
    public class CreateHopStatementCommand : CreateInlineFormMotionStatementCommand
    {
        public static readonly string CommandIdentifier = "CreateHopCommand";

        public CreateHopStatementCommand() 
            : base(MotionStatementType.Hop, CommandIdentifier, "Hop", Res.CreateHopMotion, IconNames.HopStatementIcon)
        {
        }

        public CreateHopStatementCommand(IProgrammingContext programmingContext, ISimulationControl simulationControl)
            : base(programmingContext, simulationControl, MotionStatementType.Hop, CommandIdentifier, "Hop", Res.CreateHopMotion, IconNames.HopStatementIcon)
        {     
        }

        public override IStatementContextCommand CreateForContext(IProgrammingContext context)
        {
            return new CreateHopStatementCommand(context, SimulationControl);
        }

        protected override void InitializeStatement(InlineFormMotionStatement statement)
        {
            // The null-conditional makes a null statement a no-op rather than an exception.
            statement?.Initialize("BasisTech/" + HopInlineForm.Identifier);
        }

        /// <summary>
        /// For a single motion, KRL creation is refused only when the selected line lies inside an
        /// inline-form fold.
        /// </summary>
        protected override bool CanExecuteKrlCreateForSingleMotion(IKrlTeachContext krlTeachContext)
        {
            return !krlTeachContext.IsSelectedLineInsideInlineFormFold();
        }

        protected override string CreateKrlStatement(IKrlStatementCreationContext context)
        {
            IInlineFormHandler inlineFormHandler = IoC.Get<IInlineFormHandler>();
            IInlineForm hopInlineForm = inlineFormHandler.Create(ProgrammingEnvironment.ActiveComponent, "BasisTech", "Hop");
            // Initial values and variables both come from the same creation context, and
            // initialization runs before code generation, so the returned KRL reflects those
            // values.
            inlineFormHandler.Initialize(hopInlineForm, InlineFormInitializationValueProvider.ForKrlCreationContext(context), 
                                                        InlineFormVariablesProvider.ForKrlCreationContext(context),
                                                        true);

            return hopInlineForm.GetCodeGenerator("KRL").GenerateCode(new KrlCreateCodeGeneratorEnvironment(context)).Code;
        }
    }
}
