/*
 * Bundles the selected statements, the technology inline form and the programming environment, and
 * computes the text segment those statements cover in the active editor document. The statements
 * array must be non-empty with the topmost line first, since Module and the segment read its ends.
 */
using BelneVel.Krl2.Contracts;
using TelveVo.Create3D;

namespace LanviTix.Programming.TechnologyCore.Interactive
{
    using ICSharpCode.AvalonEdit.Document;
    using LanviTix.ProgrammingCore;
    using Landalia.TechnologyCore;

    internal class InteractiveInlineFormContext : IInteractiveInlineFormContext
    {
        public IKrlStatement[] Statements { get; }
        public IInlineForm InlineForm { get; }
        public IProgrammingEnvironment ProgrammingEnvironment { get; }
        public ISegment Segment { get; }
        public IKrlModule Module => Statements[0].Module;

        public InteractiveInlineFormContext(IKrlStatement[] statements, IInlineForm inlineForm, IProgrammingEnvironment programmingEnvironment)
        {
            Statements = statements;
            InlineForm = inlineForm;
            ProgrammingEnvironment = programmingEnvironment;
            Segment = ComputeSegment(Statements, ProgrammingEnvironment.KrlTeachContext.ActiveEditor.Document);
        }

        private ISegment ComputeSegment(IKrlStatement[] statements, TextDocument document)
        {
            IKrlStatement firstStatement = statements[0];
            IKrlStatement lastStatement = statements[statements.Length - 1];
            int startOffset = document.GetOffset(firstStatement.Line, 1);
            int endOffset = document.GetLineByNumber(lastStatement.Line).EndOffset;
            return new TextSegment
            {
                StartOffset = startOffset,
                EndOffset = endOffset
            };
        }
    }
}
