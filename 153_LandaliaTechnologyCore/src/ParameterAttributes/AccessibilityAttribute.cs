/*
 * Holds four flags for a parameter: visibility, read-only, required and persistence. Each setter
 * raises a property-changed notification only when the stored value actually changes, so bound
 * listeners see no event for a no-op assignment.
 */
using System.ComponentModel;
using BelneVel.Krl2.Annotations;

namespace Landalia.TechnologyCore.ParameterAttributes
{
    public class AccessibilityAttribute : ParameterAttribute, IVisibility, IParameterAttribute, INotifyPropertyChanged, IReadonly, IRequired, IPersistent
    {
        /// <summary>
        /// Parameters start visible, editable, optional and persistent; only IsReadonly and
        /// IsRequired default to false.
        /// </summary>
        private bool isVisible = true;
        private bool isReadonly;
        private bool isRequired;
        private bool isPersistent = true;

        public bool IsVisible
        {
            get { return isVisible; }
            set
            {
                // Returning early on an equal value keeps repeated assignments from flooding
                // listeners with notifications.
                if (value == isVisible) return;
                isVisible = value;
                RaisePropertyChanged(nameof (IsVisible));
            }
        }

        public bool IsReadonly
        {
            get { return isReadonly; }
            set
            {
                if (value == isReadonly) return;
                isReadonly = value;
                RaisePropertyChanged(nameof (IsReadonly));
            }
        }

        public bool IsRequired
        {
            get { return isRequired; }
            set
            {
                if (value == isRequired) return;
                isRequired = value;
                RaisePropertyChanged(nameof (IsRequired));
            }
        }

        public bool IsPersistent
        {
            get { return isPersistent; }
            set
            {
                if (value == isPersistent) return;
                isPersistent = value;
                RaisePropertyChanged(nameof (IsPersistent));
            }
        }
    }
}
