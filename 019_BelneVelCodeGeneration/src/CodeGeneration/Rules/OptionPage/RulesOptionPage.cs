/*
 * Lets the user turn the rule source on or off. It loads the RulesConfiguration section, mirrors
 * its flag into a single shared view model bound to the WPF control, and writes the flag back when
 * the dialog is saved.
 */
namespace BelneVel.CodeGeneration.CodeGeneration.Rules.OptionPage
{
    using System.Windows;
    using BelneVel.CoreUtil.Windows;
    using JetBrains.Annotations;

    public partial class RulesOptionPage : OptionsPageBase
    {
        private RulesConfiguration rulesConfiguration;

        public RulesOptionPage()
        {
            InitializeComponent();
        }

        protected RulesOptionPageViewModel ViewModel
        {
            get
            {
                return RulesOptionPageViewModel.Instance;
            }
        }

        protected override FrameworkElement ProvideControl()
        {
            // A missing section yields a fresh RulesConfiguration whose IsRuleSourceActive is
            // false.
            this.rulesConfiguration = (RulesConfiguration)this.ConfigurationService.ReadConfiguration(RulesConfiguration.SectionName)
                ?? new RulesConfiguration();

            // The view model is shared by all page instances, so this overwrites any unsaved value
            // left over from a discarded dialog.
            this.ViewModel.IsRuleSourceActive = this.rulesConfiguration.IsRuleSourceActive;
            return new RulesOptionPageControl(this.ViewModel);
        }

        protected override void SaveConfiguration()
        {
            this.rulesConfiguration.IsRuleSourceActive = this.ViewModel.IsRuleSourceActive;
            this.ConfigurationService.WriteConfiguration(RulesConfiguration.SectionName, this.rulesConfiguration);
            // Resets CodeGenerationComponent.IsRulesSectionActive to null after writing, so it no
            // longer holds the value from before this save.
            CodeGenerationComponent.IsRulesSectionActive = null;
        }
	}

    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    public partial class RulesOptionPageControl
    {
        public RulesOptionPageControl(
            [NotNull] RulesOptionPageViewModel viewModel)
        {
            if (viewModel == null)
            {
                throw new System.ArgumentNullException("viewModel");
            }

            InitializeComponent();
            this.DataContext = viewModel;
        }
    }

    public class RulesOptionPageViewModel : NotifyPropertyChanged
    {
        private static RulesOptionPageViewModel instance;
        private bool isRuleSourceActive;

        public bool IsRuleSourceActive
        {
            get
            {
                return this.isRuleSourceActive;
            }

            set
            {
                // Unchanged values return early, so bindings are notified only on a real change.
                if (this.isRuleSourceActive == value)
                {
                    return;
                }

                this.isRuleSourceActive = value;
                this.FirePropertyChanged(() => this.IsRuleSourceActive);
            }
        }

        internal static RulesOptionPageViewModel Instance
        {
            get
            {
                // Created on first access and reused afterwards by every page.
                return instance ?? (instance = new RulesOptionPageViewModel());
            }
        }
    }
}
