/*
 * Adds a display name, an id, a description, display-name flags and a parameter collection to a
 * process sequence element, each raising a change notification when set. The copy constructor lets
 * the base copy the UI actions first, then copies the display name, id and flags. Parameters are
 * copied only when copyRecursively is true.
 */
using System.Collections.ObjectModel;
using System.Linq.Expressions;

namespace LanviTix.Properties.Editors.ProcessSequence.Models
{
    public class ProcessSequenceElementWithParameters : ProcessSequenceElement, IProcessSequenceElementWithParameters
    {
        private string description;
        private string displayName;
        private bool isDisplayNameEditable;
        private bool isDisplayNameVisible;
        private ObservableCollection<PropertyDescriptor> parameters;
        private string uid;

        /// <summary>
        /// The base parameterless constructor runs first and creates UiActions; this Init then
        /// creates Parameters.
        /// </summary>
        protected ProcessSequenceElementWithParameters()
        {
            this.Init();
        }

        protected ProcessSequenceElementWithParameters(IProcessSequenceElementWithParameters origElement,
                                                       bool copyRecursively) : base(origElement, copyRecursively)
        {
            this.Init(origElement, copyRecursively);
        }

        public virtual string DisplayName
        {
            get => this.displayName;
            set
            {
                this.displayName = value;
                this.FirePropertyChanged(() => this.DisplayName);
            }
        }

        public virtual string Id
        {
            get => this.uid;
            set
            {
                this.uid = value;
                this.FirePropertyChanged(() => this.Id);
            }
        }

        public virtual ObservableCollection<PropertyDescriptor> Parameters
        {
            get => this.parameters;
            set
            {
                this.parameters = value;
                this.FirePropertyChanged(() => this.Parameters);
            }
        }

        public bool IsDisplayNameEditable
        {
            get => this.isDisplayNameEditable;
            set
            {
                this.isDisplayNameEditable = value;
                this.FirePropertyChanged(() => this.IsDisplayNameEditable);
            }
        }

        public bool IsDisplayNameVisible
        {
            get => this.isDisplayNameVisible;
            set
            {
                this.isDisplayNameVisible = value;
                this.FirePropertyChanged(() => this.IsDisplayNameVisible);
            }
        }

        public string Description
        {
            get => this.description;
            set
            {
                this.description = value;
                this.FirePropertyChanged(() => this.Description);
            }
        }

        /// <summary>
        /// Both this class and its base declare a private Init, so each class's calls reach only
        /// its own method.
        /// </summary>
        private void Init()
        {
            this.Parameters = new ObservableCollection<PropertyDescriptor>();
        }

        private void Init(IProcessSequenceElementWithParameters origElement, bool copyRecursively)
        {
            // Parameters starts as a fresh empty collection even when origElement is null, so it
            // is never null after construction.
            this.Init();

            if (origElement == null)
            {
                return;
            }

            this.DisplayName              = origElement.DisplayName;
            this.Id                       = origElement.Id;
            this.IsDisplayNameEditable    = origElement.IsDisplayNameEditable;
            this.IsDisplayNameVisible     = origElement.IsDisplayNameVisible;

            if (!copyRecursively)
            {
                //don't copy parameters
                return;
            }
            // Each parameter goes through its Copy method before being added to the new
            // collection.
            foreach (var parameter in origElement.Parameters)
            {
                this.Parameters.Add(parameter.Copy());
            }
        }
    }
}
