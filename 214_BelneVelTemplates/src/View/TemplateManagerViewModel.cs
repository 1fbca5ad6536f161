namespace BelneVel.Templates.View
{
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Input;

    using BelneVel.CoreUtil.Windows;
    using BelneVel.CoreUtil.Windows.Input;

    /// <summary>
    /// The template manager dialog: the templates valid in the insertion context, the chosen one and
    /// the name the user gives the new element; OK is possible when the template accepts the name.
    /// </summary>
    public class TemplateManagerViewModel : NotifyPropertyChanged
    {
        private readonly InsertionContext context;

        private readonly IDispatcher dispatcher;

        private string errorMessage;

        private TemplateViewModel selectedTemplate;

        private string userName;

        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateManagerViewModel"/> class.
        /// </summary>
        public TemplateManagerViewModel(ITemplateManager templateManager, Func<string, string> translate, IDispatcher dispatcher, InsertionContext context)
        {
            this.context = context;
            this.dispatcher = dispatcher;
            this.Templates = new ObservableCollection<TemplateViewModel>(
                templateManager.GetTemplates(context).Select(t => new TemplateViewModel(t, translate)));
            this.OkCommand = new RelayCommand(() => this.RaiseCloseRequest(false), this.CanAccept);
            this.CancelCommand = new RelayCommand(() => this.RaiseCloseRequest(true));
        }

        /// <summary>
        /// Raised when the dialog is to close; Cancel tells a cancelled dialog.
        /// </summary>
        public event CancelEventHandler CloseRequest;

        /// <summary>
        /// Gets the command closing the dialog without a choice.
        /// </summary>
        public ICommand CancelCommand { get; }

        /// <summary>
        /// Gets why the name is not accepted, or null.
        /// </summary>
        public string ErrorMessage
        {
            get { return this.errorMessage; }
            private set { this.errorMessage = value; this.FirePropertyChanged("ErrorMessage"); }
        }

        /// <summary>
        /// Gets the command closing the dialog with the chosen template.
        /// </summary>
        public ICommand OkCommand { get; }

        /// <summary>
        /// Gets or sets the chosen template.
        /// </summary>
        public TemplateViewModel SelectedTemplate
        {
            get { return this.selectedTemplate; }
            set { this.selectedTemplate = value; this.FirePropertyChanged("SelectedTemplate"); this.Validate(); }
        }

        /// <summary>
        /// Gets the templates valid in the insertion context.
        /// </summary>
        public ObservableCollection<TemplateViewModel> Templates { get; }

        /// <summary>
        /// Gets or sets the name of the new element.
        /// </summary>
        public string UserName
        {
            get { return this.userName; }
            set { this.userName = value; this.FirePropertyChanged("UserName"); this.Validate(); }
        }

        /// <summary>
        /// Releases the list when the dialog is closed.
        /// </summary>
        public void Close()
        {
            this.dispatcher?.InvokeIfRequired(() => this.Templates.Clear());
        }

        private bool CanAccept()
        {
            return this.Validate();
        }

        private void RaiseCloseRequest(bool cancel)
        {
            this.CloseRequest?.Invoke(this, new CancelEventArgs(cancel));
        }

        private bool Validate()
        {
            string message = null;
            bool valid = this.selectedTemplate != null
                && this.selectedTemplate.Template.IsUserNameValid(this.context, this.userName, out message)
                && this.selectedTemplate.Template.IsValidInContext(this.context, this.userName, out message);
            if (this.errorMessage != message)
            {
                this.ErrorMessage = message;
            }

            return valid;
        }
    }
}
