/*
 * Inserts a comment, either as an inline-form statement in the statement model or as generated
 * text in the KRL editor. Both paths build the BasisTech COMMENT inline form and set its Content
 * parameter to "Comment". The statement path assigns that form to the new InlineFormStatement,
 * while the KRL path returns the code produced by the form's KRL generator. It sits in the
 * Comments group at position 0, with shortcut Ctrl+T, C.
 */
using System.Linq;
using JetBrains.Annotations;
using BelneVel.CoreUtil;
using Landalia.TechnologyCore;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Programs;
using LanviTix.Programming.Statements.Icons;
using LanviTix.Programming.Statements.Commands;
using LanviTix.Programming.Statements.Commands.Krl;
using LanviTix.Programming.TechnologyCore.Statements;
using Res = LanviTix.Programming.TechnologyCore.Properties.Resources;
using Caliburn.Micro;

namespace LanviTix.Programming.TechnologyCore.Commands
{
    [CommandLocation("Comments", 0)]
    public class CreateCommentStatementCommand : CreateStatementCommand<InlineFormStatement>, IShortcut, IStatementContextCommand
    {
        public CreateCommentStatementCommand()
            : base(nameof(CreateCommentStatementCommand), Res.Comment, null, IconNames.CommentStatementIcon)
        {
        }

        public CreateCommentStatementCommand(IProgrammingContext programmingContext, ISimulationControl simulationControl)
            : base(programmingContext, simulationControl, nameof(CreateCommentStatementCommand), Res.Comment, null, IconNames.CommentStatementIcon)
        {
        }

        public string Shortcut => "Ctrl+T, C";

        public IStatementContextCommand CreateForContext(IProgrammingContext context)
        {
            return new CreateCommentStatementCommand(context, SimulationControl);
        }

        /// <summary>
        /// Needs an active scope; when a path is active, that path must list FOLD among its
        /// supported element types, otherwise any active scope is enough.
        /// </summary>
        protected override bool CanExecuteStatementCreate()
        {
            if (!HasActiveScope)
                return false;

            if (ActivePath != null)
                return ActivePath.GetSupportedPathElementTypes().Any(t => t == new PathElementType("FOLD"));

            return true;
        }

        protected override bool CanExecuteKrlCreate()
        {
            IKrlTeachContext krlTeachContext = ProgrammingEnvironment.KrlTeachContext;
            // KRL creation is refused when the editor is not synchronized with the KRL module or
            // is read-only.
            if (!IsKrlCreationSupported() || !krlTeachContext.IsSynchronizedWithKrlModule || krlTeachContext.IsKrlReadOnly)
                return false;

            if (!krlTeachContext.IsSingleLineSelected())
                return false;

            // Single-line selection is needed to resolve where to insert the new code fragment
            if (krlTeachContext.GetSelectedFunction() == null || krlTeachContext.GetSelectedStatement() == null)
                return false;

            // A selected line inside an inline-form fold also blocks creation, even when function
            // and statement resolve.
            if (krlTeachContext.IsSelectedLineInsideInlineFormFold())
                return false;

            return true;
        }

        protected override string CreateKrlStatement(IKrlStatementCreationContext context)
        {
            // This path gets the form through the technology manager for the active component,
            // while OnStatementCreated uses IInlineFormHandler.Create; both name BasisTech and
            // COMMENT and set the same content.
            IInlineForm commentInlineForm = IoC.Get<ITechnologyManager>().GetTechnology(ProgrammingEnvironment.ActiveComponent, "BasisTech").GetInlineForm("COMMENT");
            commentInlineForm.SetParameterValue<string>("Content", "Comment");
            return commentInlineForm.GetCodeGenerator("KRL").GenerateCode(new KrlCreateCodeGeneratorEnvironment(context)).Code;
        }

        protected override bool IsKrlCreationSupported() => true;

        /// <summary>
        /// The form is assigned before base.OnStatementCreated runs, so the base handling receives
        /// a statement that already carries the comment content.
        /// </summary>
        protected override void OnStatementCreated(InlineFormStatement statement)
        {
            IInlineForm commentInlineForm = IoC.Get<IInlineFormHandler>().Create(ProgrammingEnvironment.ActiveComponent, "BasisTech", "COMMENT");
            commentInlineForm.SetParameterValue<string>("Content", "Comment");
            statement.Assign(commentInlineForm);
            base.OnStatementCreated(statement);
        }
    }
}
