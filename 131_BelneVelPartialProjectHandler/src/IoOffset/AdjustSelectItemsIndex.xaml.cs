/*
 * Dialog that shifts the KRC start index of the selected groups by a typed integer. On OK it
 * applies an AdjustOffsetCommand to the groups and then runs the view model's validation again so
 * conflicts are recomputed.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using BelneVel.PartialProjectHandler.IoOffset.Command;
using BelneVel.PartialProjectHandler.IoOffset.KrcGroup;

namespace BelneVel.PartialProjectHandler.IoOffset
{
    public partial class AdjustSelectItemsIndex
    {
        private readonly OffsetViewModel offsetViewModel;
        private readonly IList<IKrcGroup> selectedItems;

        public AdjustSelectItemsIndex(OffsetViewModel offsetViewModel, IEnumerable<IKrcGroup> selectedItems)
        {
            InitializeComponent();
            this.offsetViewModel = offsetViewModel;
            // ToList takes a snapshot of the selection as it was when the dialog opened.
            this.selectedItems = selectedItems.ToList();
            offsetToAdjustTextBox.Focus();
        }

        private void OkButtonClicked(object sender, RoutedEventArgs e)
        {
            // Text that is not an integer, such as "abc", closes the dialog with no change,
            // because Close runs either way.
            if (int.TryParse(offsetToAdjustTextBox.Text, out int offset))
            {
                var adjustOffsetCommand = new AdjustOffsetCommand(selectedItems, offset);
                adjustOffsetCommand.Execute(null);
                offsetViewModel.ValidateCommand.Execute(null);
            }

            Close();
        }
    }
}
