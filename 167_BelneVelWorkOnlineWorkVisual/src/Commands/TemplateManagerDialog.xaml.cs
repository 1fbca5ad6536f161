namespace BelneVel.WorkOnlineWorkVisual.Commands
{
    using System;
    using System.ComponentModel;
    using System.Windows;
    using CoreUtil.Windows;
    using Controls.DialogBase;
    using JetBrains.Annotations;
    using BelneVel.Templates;
    using BelneVel.Templates.View;

    /// <summary>
    /// Interaction logic for TemplateManagerDialog.xaml
    /// </summary>
    public partial class TemplateManagerDialog
    {
        private readonly ITemplateManager templateManager;

        /// <summary>
        /// Initializes a new instance of the `<see cref="TemplateManagerDialog" />` class.
        /// </summary>
        /// <param name="templateManager">The template manager.</param>
        /// <param name="translate">The translation function.</param>
        /// <param name="context">The insertion context.</param>
        public TemplateManagerDialog(
            [NotNull] ITemplateManager templateManager,
            [NotNull] Func<string, string> translate,
            InsertionContext context)
        {
            this.templateManager = templateManager;

            // DataContext is set before InitializeComponent, so bindings in the XAML resolve
            // against this view model from the start.
            var viewModel = new TemplateManagerViewModel(templateManager, translate, new DispatcherProxy(this.Dispatcher), context);

            DataContext = viewModel;

            // The view model closes the dialog through this event.
            viewModel.CloseRequest += this.ViewModelCloseRequest;
            this.UiAutomationLegacyMode = false;
            this.InitializeComponent();
        }

        /// <summary>
        /// Gets the chosen template.
        /// </summary>
        [CanBeNull]
        public ITemplate ChosenTemplate { get; private set; }

        /// <summary>
        /// Gets the template manager.
        /// </summary>
        [NotNull]
        public ITemplateManager TemplateManager
        {
            get { return this.templateManager; }
        }

        /// <summary>
        /// Gets the name of the user.
        /// </summary>
        public string UserName
        {
            // Throws if DataContext has been replaced by something other than a
            // TemplateManagerViewModel.
            get { return ((TemplateManagerViewModel)DataContext).UserName; }
        }

        /// <summary>
        /// Setting DialogResult closes the modal dialog: true unless the request was cancelled.
        /// ChosenTemplate is reset first, so it stays null whenever nothing is selected, even after
        /// OK.
        /// </summary>
        private void ViewModelCloseRequest(object sender, CancelEventArgs e)
        {
            this.DialogResult = !e.Cancel;

            var vm = (TemplateManagerViewModel)DataContext;

            this.ChosenTemplate = null;
            if (vm.SelectedTemplate != null)
            {
                this.ChosenTemplate = vm.SelectedTemplate.Template;
            }
            vm.Close();
        }

    }
}
