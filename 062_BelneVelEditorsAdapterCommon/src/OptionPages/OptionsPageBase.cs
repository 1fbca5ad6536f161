using System;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using BelneVel.Editors.Common;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Common.Events;
using BelneVel.Editors.Events;
using Syritia.UIFramework;

namespace BelneVel.EditorsAdapter.Common.OptionPages
{
    /// <summary>
    /// An editor options page: creates the view model named by its <see cref="ViewModelAttribute"/>
    /// on a copy of the editor options, shows it in the view named by its <see cref="ViewAttribute"/>,
    /// saves the copy through the <see cref="IOptionsProvider"/> on Apply and publishes the old
    /// options again when the dialog closes without saving.
    /// </summary>
    public abstract class OptionsPageBase : UserControl, ISyritiaOptionsPage
    {
        private bool saveConfiguration;

        private EditorOptions originalOptions;

        /// <summary>
        /// Gets the page's view model once <see cref="Initialize"/> ran.
        /// </summary>
        public OptionsPageViewModel ViewModel { get; private set; }

        public virtual void Apply()
        {
            this.saveConfiguration = true;
            var optionsProvider = this.GetService(typeof(IOptionsProvider)) as IOptionsProvider;
            optionsProvider?.SaveOptions(this.ViewModel.CurrentOptions);
            (this.ViewModel as ICustomSave)?.Save();
        }

        public virtual bool CanHelp()
        {
            return false;
        }

        public virtual void Help()
        {
        }

        public virtual void Initialize()
        {
            var optionsProvider = this.GetService(typeof(IOptionsProvider)) as IOptionsProvider;
            this.originalOptions = optionsProvider?.GetOptions(null) ?? EditorOptions.DefaultOptions;

            var viewModelAttribute = (ViewModelAttribute)Attribute.GetCustomAttribute(this.GetType(), typeof(ViewModelAttribute));
            var viewAttribute = (ViewAttribute)Attribute.GetCustomAttribute(this.GetType(), typeof(ViewAttribute));
            this.ViewModel = (OptionsPageViewModel)Activator.CreateInstance(viewModelAttribute.ViewModelType);
            this.ViewModel.CurrentOptions = (EditorOptions)this.originalOptions.Clone();
            this.ViewModel.InitializeParameters();

            var view = (FrameworkElement)Activator.CreateInstance(viewAttribute.ViewType);
            view.DataContext = this.ViewModel;
            var elementHost = this.Controls.OfType<ElementHost>().FirstOrDefault();
            if (elementHost != null)
            {
                elementHost.Child = view;
            }

            var form = this.Parent?.Parent as Form;
            if (form != null)
            {
                form.Closed += this.OptionsDialogClosed;
            }
        }

        public virtual void ShowError()
        {
        }

        bool ISyritiaOptionsPage.Validate()
        {
            return this.Validate();
        }

        private void OptionsDialogClosed(object sender, EventArgs e)
        {
            ((Form)sender).Closed -= this.OptionsDialogClosed;
            if (!this.saveConfiguration)
            {
                EditorEvents.GetEvent<EditorOptionsChanged>().Publish(this.originalOptions);
            }
        }
    }
}
