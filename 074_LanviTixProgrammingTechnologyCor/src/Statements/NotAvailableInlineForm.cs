/*
 * Stands in for an inline form whose identifier could not be resolved, so callers get a form
 * object rather than null. It derives a technology and form name from the identifier, marks itself
 * as not available in its display text, and carries a single hidden IconName parameter. It offers
 * no code generator, importer or conversion, and its nested technology contains no forms.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanviTix.Programming.TechnologyCore.Properties;
using TelveVo.Create3D;


using Landalia.TechnologyCore;
using Landalia.TechnologyCore.ExpertTechnologies;

namespace LanviTix.Programming.TechnologyCore.Statements
{
    /// <summary>
    /// Not available ilf is used instead of a null reference in case that an ilf is not available. 
    /// </summary>
    internal class NotAvailableInlineForm : ParameterContainer, IInlineForm
    {
        public NotAvailableInlineForm(string inlineFormIdentifier)
        {
            // Identifiers split on both slash kinds. BasisTech/Comment gives technology BasisTech
            // and name Comment; A/B\C gives technology A and name B/C with the separator
            // normalised. A single segment such as Foo serves as both technology and name, while a
            // null identifier throws NullReferenceException.
            var identifierSegments = inlineFormIdentifier.Split('/', '\\');
            Name = identifierSegments.Length <= 1 ? identifierSegments.FirstOrDefault() : string.Join("/", identifierSegments.Skip(1));
            Technology = new NotAvailableTechnology(identifierSegments.FirstOrDefault());
            // For BasisTech/Comment this yields BasisTech/Comment followed by the bracketed
            // not-available text.
            DisplayText = Technology.Name + "/" + Name + " [" + Resources.NotAvailable + "]";            

            var iconNameParameter = new CommandParameter("IconName", typeof(string))
            {
                Value = "Statement/UnknownInlineForms"
            };
            iconNameParameter.SetIsVisible(false);
            AddParameter(iconNameParameter);

            this.EnableRaisingEvents = true;
        }                    

        public IInlineFormCodeGenerator GetCodeGenerator(string language)
        {
            return null;
        }

        public T GetImporter<T>(string language) where T : class, ILanguageImporter
        {
            return null;
        }     

        /// <summary>
        /// Does nothing, so the placeholder takes no values from the source form.
        /// </summary>
        public void ConvertFrom(IInlineForm sourceInlineForm)
        {
        }

        public string DisplayText { get; }

        public string Name { get; }

        public ITechnology Technology { get; }

        public override string ToString()
        {
            return Name;
        }

        private class NotAvailableTechnology : ITechnology
        {
            public NotAvailableTechnology(string name)
            {
                Name = name;
            }

            bool ITechnology.ContainsInlineForm(string name)
            {
                return false;
            }

            /// <summary>
            /// Looking up a form by name throws KeyNotFoundException, whereas the provider lookup
            /// and TryGetInlineForm report absence with null or false.
            /// </summary>
            IInlineForm ITechnology.GetInlineForm(string name)
            {
                throw new KeyNotFoundException($"No inline form with name {name} found.");
            }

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

            IKrlImportHandler ITechnology.GetImportHandler(IKrlContext context)
            {
                // Reports that this technology does not handle KRL imports.
                return KrlImportHandler.NotResponsible(this);
            }

            public string Name { get; }
        }

        protected virtual void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs e)
        {
            PropertyChanged?.Invoke(this, e);
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    }
}
