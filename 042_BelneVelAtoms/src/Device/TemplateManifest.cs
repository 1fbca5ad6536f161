namespace BelneVel.Atoms.Device {
    using System;
    using System.ComponentModel;
    using BelneVel.Atoms.Kinematic;

    /// <summary>
    /// Represents a TemplateManifest
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(GenericExpandableTypeConverter))]
    public class TemplateManifest : ICloneable, INotifyPropertyChanged {
        public event PropertyChangedEventHandler PropertyChanged;

        private string nameMask;

        /// <summary>
        /// Gets or sets the name mask
        /// </summary>
        public string NameMask {
            get { return this.nameMask; }
            set {
                // Assigning the current mask returns early and raises no event.
                if (this.nameMask == value) {
                    return;
                }
                this.nameMask = value;
                this.FirePropertyChanged("NameMask");
            }
        }

        /// <summary>
        /// Deep clone of this entity.
        /// </summary>
        /// <returns>The cloned entity</returns>
        public object Clone() {
            // NameMask is the only state copied. Subscribers of PropertyChanged are not
            // transferred to the copy.
            var info = new TemplateManifest {
                NameMask = this.NameMask,
            };
            return info;
        }

        /// <summary>
        /// Invokes the <see cref="PropertyChanged"/> event.
        /// </summary>
        /// <param name="propertyName">Name of the property as string.</param>
        private void FirePropertyChanged(string propertyName) {
            // Raised only when a subscriber is attached.
            if (PropertyChanged != null) {
                this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }

    }
}
