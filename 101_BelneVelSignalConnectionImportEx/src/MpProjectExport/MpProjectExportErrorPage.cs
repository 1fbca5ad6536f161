/*
 * Lists export problems in a list box that allows no selection. Each problem adds its own lines
 * and then a blank separator line. New entries are appended after any existing items.
 */
namespace BelneVel.SignalConnection.ImportExportWizards.MpProjectExport
{
    using System.Collections.Generic;
    using System.Linq;

    using Syritia.SignalConnection;

    using BelneVel.SignalConnection.Common;
    using BelneVel.SignalConnection.KrcIoAdapter.MpAdapter;
    using Resources = BelneVel.SignalConnection.ImportExportWizards.Properties.Resources;

    public partial class MpProjectExportErrorPage : VerifiableUserControl
    {
        public MpProjectExportErrorPage()
        {
            this.InitializeComponent();
        }

        public void ShowProblems(IEnumerable<KeyValuePair<ProblemType, List<object>>> problems)
        {
            foreach (var problem in problems)
            {
                this.AddProblem(problem);
                this.erroneousItems.Items.Add(string.Empty);
            }
        }

        private static string FormatSegment(IIOSignal segment)
        {
            return string.Format("  {0}", segment.Name);
        }

        private void AddDuplicateSegmentIds(IEnumerable<object> duplicateSegmentIds)
        {
            // Each element must be a KeyValuePair of a segment id and its variables; Cast throws
            // InvalidCastException otherwise. Each id writes a header line with the id, then one
            // line per variable name indented by two spaces, then a blank line. For example, id 7
            // with variables A and B gives the header, "  A", "  B" and "".
            foreach (var idWithSegment in duplicateSegmentIds.Cast<KeyValuePair<int, List<IMpVariable>>>())
            {
                this.erroneousItems.Items.Add(string.Format(Resources.catalogExportProblem_DuplicateSegmentIds, idWithSegment.Key));
                idWithSegment.Value.ForEach(segment => this.erroneousItems.Items.Add(FormatSegment(segment)));
                this.erroneousItems.Items.Add(string.Empty);
            }
        }

        private void AddMultiprogCompileError()
        {
            this.erroneousItems.Items.Add(Resources.catalogExportProblem_MultiprogCompileError);
        }

        private void AddProblem(KeyValuePair<ProblemType, List<object>> problem)
        {
            switch (problem.Key)
            {
                case ProblemType.DuplicateSegmentIds:
                    this.AddDuplicateSegmentIds(problem.Value);
                    break;
                case ProblemType.MultiprogCompileError:
                    this.AddMultiprogCompileError();
                    break;
                // Other problem types add no text, leaving only the blank line that ShowProblems
                // adds.
                default:
                    break;
            }
        }
    }
}
