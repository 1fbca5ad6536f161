using System.Windows;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.Windows;
using BelneVel.MadaConfiguration.Connections;
using BelneVel.MadaConfiguration.Interfaces;

namespace BelneVel.MadaConfiguration.WorkVisual.AutoConfiguration
{
    /// <summary>
    /// Interaction logic for ConfiguratonProposalDialog.xaml
    /// </summary>
    public partial class ConfigurationProposalDialog
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationProposalDialog"/> class.
        /// </summary>
        public ConfigurationProposalDialog()
        {
            this.InitializeComponent();
        }

        #endregion

        #region Methods

        /// <summary>Handles the Click event of the cancelButton control.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>Handles the Click event of the acceptButton control.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void acceptButton_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult marks the dialog as accepted for ShowDialog callers; Cancel
            // only closes, which leaves the result false.
            this.DialogResult = true;
            this.Close();
        }

        /// <summary>Handles the Search event on the filterBox control.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void filterBox_Search(object sender, RoutedEventArgs e)
        {
            // The filter is pushed into the model only when the DataContext is a ProposalsModel;
            // otherwise the search text is ignored.
            var model = this.DataContext as ProposalsModel;
            if(model == null)
            {
                return;
            }

            // Assigning the filter refilters the list and may change the selected proposal.
            model.ProposalFilter = this.filterBox.Text;
        }

        #endregion
    }
}
