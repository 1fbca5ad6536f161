/*
 * A user control that binds to itself and shows the active compare and merge tools from the stored
 * "BelneVel.DiffDefaultTools" configuration as comma-separated text. The configuration is read
 * lazily and cached. CallConfigurationAction runs the external merge tool command for a tool type,
 * then clears the cache and raises change notifications, so both texts are rebuilt from a fresh
 * read.
 */
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using BelneVel.Diff.MergeTools.DataContracts;
using BelneVel.Diff.MergeTools.DataContracts.Enums;
using LanviTix.WoVIntegration.Properties;
using Syritia.Components;
using Caliburn.Micro;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace LanviTix.WoVIntegration.MergeToolConfiguration.Views
{
    /// <summary>
    /// Interaction logic for MergeToolsOptionsView.xaml
    /// </summary>
    public partial class MergeToolsOptionsView : UserControl, INotifyPropertyChanged
    {
        private readonly ISyritiaConfigurationService configurationService;
        private ExternalTool[]  configuration;

        public MergeToolsOptionsView() : this(null) { }

        public MergeToolsOptionsView(ISyritiaConfigurationService configurationService)
        {
            this.configurationService = configurationService;
            this.InitializeComponent();
            this.DataContext = this;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string CompareTools => this.GetToolsToDisplay(ExternalToolType.Compare);

        public string MergeTools => this.GetToolsToDisplay(ExternalToolType.Merge);

        /// <summary>
        /// A null or non-array result leaves the cache null, so each later access reads the
        /// configuration again.
        /// </summary>
        private ExternalTool[] Configuration => this.configuration ?? (this.configuration = this.configurationService.ReadConfiguration("BelneVel.DiffDefaultTools") as ExternalTool[]);

        public void CallConfigurationAction(int toolTypeValue)
        {
            // An integer that does not match an ExternalToolType member returns without doing
            // anything.
            if (!System.Enum.IsDefined(typeof(ExternalToolType), toolTypeValue))
            {
                return;
            }

            ExternalToolType toolType = (ExternalToolType) toolTypeValue;

            var commandItem = IoC.Get<ICommandRegistry>().FindItem(nameof(ExternalMergeToolCommand));
            if (!commandItem.CanExecute)
            {
                return;
            }

            // The tool type reaches the command as a typed property inside the collection.
            commandItem.Execute(new PropertyCollection() { new UxProperty<ExternalToolType>(toolType) });
            // Dropping the cache after Execute returns makes the next CompareTools or MergeTools
            // read pick up what the dialog saved.
            this.configuration = null;
            this.OnPropertyChanged(nameof(this.CompareTools));
            this.OnPropertyChanged(nameof(this.MergeTools));
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private string GetToolsToDisplay(ExternalToolType toolType)
        {
            if (this.Configuration == null)
            {
                return global::LanviTix.WoVIntegration.Properties.Resources.NoAdditionalToolsDefined;
            }

            // Only active tools of the requested type count. false sorts before true, so
            // non-default tools come first, and a repeated display name appears once. Example:
            // merge tools A (active, default), B (active) and C (inactive) give "B, A".
            return string.Join(", ", this.Configuration.Where(i => i.ExternalToolType == toolType && i.IsActive).OrderBy(i => i.IsDefaultTool).Select(i => i.DisplayName).Distinct());
        }
    }
}
