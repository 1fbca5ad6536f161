namespace LanviTix.Properties.Editors.ProcessSequence.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Linq;
    using System.Text;
    using Constants;
    using Models;
    using Properties;
    using Utils.Disposables;
    using TelveVo.UX.Shared;

    /// <summary>
    /// Wrapper view model for process sequence elements for visualization purposes.
    /// </summary>
    internal class ProcessSequenceElementViewModel : DisposableNotifyPropertyChanged
    {
        #region Constants and Fields

        private readonly IProcessSequenceElementWithParameters processSequenceElementModel;

        #endregion

        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="ProcessSequenceElementViewModel"/> class.
        /// </summary>
        /// <param name="processSequenceElementModel">The process sequence element model.</param>
        public ProcessSequenceElementViewModel(IProcessSequenceElementWithParameters processSequenceElementModel)
        {
            this.processSequenceElementModel = processSequenceElementModel;

            this.RegisterOnChanges();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the display name of this element.
        /// </summary>
        /// <value>The display name.</value>
        public string DisplayName => this.processSequenceElementModel.DisplayName;

        /// <summary>
        /// Gets the id.
        /// </summary>
        /// <value>The id.</value>
        public string Id => this.processSequenceElementModel.Id;

        /// <summary>
        /// Gets the image tooltip.
        /// </summary>
        /// <value>The image tooltip.</value>
        public string ImageTooltip => this.GetImageTooltip();

        /// <summary>
        /// Gets the parameters.
        /// </summary>
        /// <value>The parameters.</value>
        public string Parameters => this.GetParametersAsString(this.processSequenceElementModel);

        /// <summary>
        /// Gets the process sequence element model.
        /// </summary>
        /// <value>The process sequence element model.</value>
        public IProcessSequenceElementWithParameters ProcessSequenceElementModel => this.processSequenceElementModel;

        /// <summary>
        /// Gets the SVG image path.
        /// </summary>
        /// <value>The SVG image path.</value>
        public string SvgImagePath
        {
            get
            {
                switch (this.ProcessSequenceElementModel)
                {
                    case IProcess _:
                        return SvgImagePaths.Process;
                    case IStep _:
                        return SvgImagePaths.ProcessStep;
                    case ICondition _:
                        return SvgImagePaths.ProcessCondition;
                    case IAction _:
                        return SvgImagePaths.ProcessAction;
                    default:
                        return null;
                }
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Gets the UI actions of the element.
        /// </summary>
        /// <value>The UI actions.</value>
        public IList<IActionItem> UiActions
        {
            get
            {
                return processSequenceElementModel.UiActions;
            }
        }

        /// <summary>
        /// Disposes the unmanaged resources.
        /// </summary>
        protected override void DisposeUnmanagedResources()
        {
            this.UnregisterFromChanges();
            base.DisposeUnmanagedResources();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Gets the image tooltip.
        /// </summary>
        /// <returns>GetImageTooltip.</returns>
        private string GetImageTooltip()
        {
            switch (this.ProcessSequenceElementModel)
            {
                case IProcess _:
                    return Resources.Process;
                case IStep _:
                    return Resources.ProcessStep;
                case ICondition _:
                    return Resources.Condition;
                case IAction _:
                    return Resources.Action;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Gets the parameters as string.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns>System.String.</returns>
        private string GetParametersAsString(IProcessSequenceElementWithParameters element)
        {
            var stringBuilder = new StringBuilder();

            // Only visible parameters are shown. Each one adds "Name: value unit" followed by
            // three spaces, for example "Speed: 5 mm/s   ".
            var parameters = element.Parameters.Where(x => x.IsVisible);
            foreach (var parameter in parameters)
            {
                stringBuilder.Append(this.GetParameterString(parameter));
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Gets the parameter string.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        /// <returns>System.String.</returns>
        private string GetParameterString(IPropertyDescriptor parameter)
        {
            var stringBuilder = new StringBuilder();

            var parameterName = parameter?.DisplayName ?? string.Empty;
            stringBuilder.Append(parameterName);

            var value = this.GetValueString(parameter) ?? string.Empty;
            stringBuilder.Append(": " + value);

            var unit = (parameter != null ? PropertyDescriptorMetadata.GetUnit(parameter) : null) ?? string.Empty;
            // The unit is added only when there is a value, so an empty value never shows a unit
            // on its own.
            if (!string.IsNullOrEmpty(value) && !string.IsNullOrEmpty(unit))
            {
                stringBuilder.Append(" " + unit);
            }

            stringBuilder.Append("   ");
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Gets the value string.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        /// <returns>GetValueString.</returns>
        private string GetValueString(IPropertyDescriptor parameter)
        {
            if (parameter == null)
            {
                return null;
            }

            // For parameters that have allowed values, the raw value is matched case-insensitively
            // against each allowed value's text, and that entry's DisplayName is shown. With no
            // match, the result is null and the value part stays empty.
            if (PropertyDescriptorMetadata.GetAllowedValues(parameter) != null)
            {
                var allowedValue = PropertyDescriptorMetadata.GetAllowedValues(parameter).FirstOrDefault(
                    x => x.Value.ToString().ToUpperInvariant() == parameter.Value?.ToString().ToUpperInvariant());
                return allowedValue?.DisplayName;
            }

            return parameter.Value?.ToString();
        }

        /// <summary>
        /// Called when one of the tracked parameter property value has been changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The relevant event arguments.</param>
        private void OnParameterPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.FirePropertyChanged(() => this.Parameters);
        }

        /// <summary>
        /// Called when the tracked parameters collection has been changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The relevant event arguments.</param>
        private void OnParametersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The parameter set may have gained or lost items, so every parameter is unsubscribed
            // and then resubscribed. This avoids handlers being added twice and drops stale ones.
            this.UpdateRegisterParametersPropertyChanges();
            this.FirePropertyChanged(() => this.Parameters);
        }

        /// <summary>
        /// Called when one of the tracked properties has been changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The relevant event arguments.</param>
        private void OnProcessSequenceElementModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Just treat every change for now to be conservative  
            this.FirePropertyChanged(() => this.DisplayName);
            this.FirePropertyChanged(() => this.ImageTooltip);
            this.FirePropertyChanged(() => this.Parameters);
            this.FirePropertyChanged(() => this.SvgImagePath);
            this.FirePropertyChanged(() => this.ProcessSequenceElementModel);
            this.FirePropertyChanged(() => this.UiActions);
        }

        /// <summary>
        /// Registers for relevant changes of the tracked model.
        /// </summary>
        private void RegisterOnChanges()
        {
            this.processSequenceElementModel.PropertyChanged += this.OnProcessSequenceElementModelPropertyChanged;
            this.processSequenceElementModel.Parameters.CollectionChanged += this.OnParametersCollectionChanged;

            this.RegisterParametersPropertyChanges();
        }

        /// <summary>
        /// Registers for changes to parameter properties.
        /// </summary>
        private void RegisterParametersPropertyChanges()
        {
            foreach (var parameter in this.processSequenceElementModel.Parameters)
            {
                parameter.PropertyChanged += this.OnParameterPropertyChanged;
            }
        }

        /// <summary>
        /// Unregisters from relevant changes of the tracked model.
        /// </summary>
        private void UnregisterFromChanges()
        {
            this.processSequenceElementModel.PropertyChanged -= this.OnProcessSequenceElementModelPropertyChanged;
            this.processSequenceElementModel.Parameters.CollectionChanged -= this.OnParametersCollectionChanged;

            this.UnregisterParametersPropertyChanges();
        }

        /// <summary>
        /// Unregisters from changes to parameter properties.
        /// </summary>
        private void UnregisterParametersPropertyChanges()
        {
            // This unsubscribes from the parameters the collection holds now. An item already
            // removed from the collection is no longer reached here.
            foreach (var parameter in this.processSequenceElementModel.Parameters)
            {
                parameter.PropertyChanged -= this.OnParameterPropertyChanged;
            }
        }

        /// <summary>
        /// Updates the register parameters property changes.
        /// </summary>
        private void UpdateRegisterParametersPropertyChanges()
        {
            this.UnregisterParametersPropertyChanges();
            this.RegisterParametersPropertyChanges();
        }
        #endregion
    }
}
