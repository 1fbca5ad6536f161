using System;
using System.Collections.Generic;
using System.Linq;
using LanviTix.Programming.TechnologyCore.Properties;
using Landalia.TechnologyCore;
using Landalia.TechnologyCore.ExpertTechnologies;

namespace LanviTix.Programming.TechnologyCore.Statements
{
    /// <summary>
    /// Dummy implementation for inline forms of motion inline forms.
    /// </summary>
    /// <remarks>
    /// For missing motion inline forms as there are inline forms loaded only if they need to be displayed.
    /// </remarks>
    internal class NotAvailableMotionInlineForm : ParameterContainer, IMotionInlineForm
    {
        private const string UnknownInlineFormsIconName = "Statement/UnknownInlineForms";

        /// <inheritdoc/>
        public string MotionName { get; } = "NotAvailable";

        /// <summary>
        /// Initializes a new instance of the <see cref="NotAvailableMotionInlineForm"/> class.
        /// </summary>
        /// <param name="inlineFormIdentifier">The identifier of the represented inline form.</param>
        public NotAvailableMotionInlineForm(string inlineFormIdentifier)
        {
            // The identifier is split on both slash kinds, so "Tech/Form" and "Tech\Form" give the
            // same result.
            string[] names = inlineFormIdentifier.Split('/', '\\');
            // With no separator the whole identifier serves as the name, and the technology below
            // gets the same string.
            Name = names.Length > 1 ? string.Join("/", names.Skip(1)) : names.FirstOrDefault();
            // The first segment becomes the technology name, so DisplayText reads "Tech/Form/Sub
            // [...]" for "Tech\Form\Sub".
            Technology = new NotAvailableTechnology(names.FirstOrDefault());
            DisplayText = $"{Technology.Name}/{Name} [{Resources.NotAvailable}]";
            var iconName = new CommandParameter("IconName", typeof(string))
            {
                Value = UnknownInlineFormsIconName
            };
            // The icon name is carried as a parameter for lookup only and must not show up as an
            // editable property.
            iconName.SetIsVisible(false);
            AddParameter(iconName);
            EnableRaisingEvents = true;
        }

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <inheritdoc/>
        public Motion Motion => Motion.Other;

        /// <inheritdoc/>
        public IInlineFormCodeGenerator GetCodeGenerator(string language)
        {
            // No code generator exists for a form that is not loaded; callers get null and must
            // handle it.
            return null;
        }

        /// <inheritdoc/>
        public T GetImporter<T>(string language)
            where T : class, ILanguageImporter
        {
            return null;
        }

        /// <inheritdoc/>
        public void ConvertFrom(IInlineForm sourceInlineForm)
        {
        }

        /// <inheritdoc/>
        public string DisplayText { get; }

        /// <inheritdoc/>
        public string Name { get; }

        /// <inheritdoc/>
        public ITechnology Technology { get; }

        /// <inheritdoc/>
        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event.
        /// </summary>
        /// <param name="e">The arguments of the event.</param>
        protected virtual void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs e)
        {
            PropertyChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Placeholder technology that owns no inline forms; it only carries the name taken from
        /// the identifier.
        /// </summary>
        private class NotAvailableTechnology : ITechnology
        {
            public NotAvailableTechnology(string name)
            {
                Name = name;
            }

            /// <inheritdoc/>
            public string Name { get; }

            bool ITechnology.ContainsInlineForm(string name)
            {
                return false;
            }

            IInlineForm ITechnology.GetInlineForm(string name)
            {
                // Unlike TryGetInlineForm, this lookup throws, because no name can ever be found
                // here.
                throw new KeyNotFoundException($"No inline form with name {name} found.");
            }

            /// <inheritdoc/>
            IInlineForm ITechnology.GetInlineForm(string provider, string command, string variant)
            {
                return null;
            }

            IEnumerable<string> ITechnology.GetInlineFormNames()
            {
                return Enumerable.Empty<string>();
            }

            IEnumerable<IInlineForm> ITechnology.GetInlineForms()
            {
                return Enumerable.Empty<IInlineForm>();
            }

            bool ITechnology.TryGetInlineForm(string name, out IInlineForm inlineForm)
            {
                inlineForm = null;
                return false;
            }

            /// <inheritdoc />
            IKrlImportHandler ITechnology.GetImportHandler(IKrlContext context)
            {
                // This technology never takes part in KRL import.
                return KrlImportHandler.NotResponsible(this);
            }
        }
    }
}
