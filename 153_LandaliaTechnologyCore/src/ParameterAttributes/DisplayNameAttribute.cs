using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using BelneVel.Krl2.Annotations;

namespace Landalia.TechnologyCore.ParameterAttributes
{
    /// <summary>
    /// Attribute that supplies a parameter's display name through a swappable resolver and
    /// re-raises the resolver's name changes as a DisplayName property change.
    /// </summary>
    public class DisplayNameAttribute : ParameterAttribute, IDisplayNameAttribute
    {
        private IDisplayNameResolver nameResolver;

        public DisplayNameAttribute([NotNull] IDisplayNameResolver nameResolver)
        {
            // A null resolver is rejected here, although the NameResolver setter itself accepts
            // null later.
            this.nameResolver = nameResolver ?? throw new ArgumentNullException(nameof(nameResolver));
            // The NameResolver setter moves this subscription to any resolver assigned later.
            NameResolver.DisplayNameChanged += OnDisplayNameChanged;
        }

        /// <summary>
        /// Wraps a fixed string in a writable resolver, so the name can still be changed through
        /// NameResolver.DisplayName.
        /// </summary>
        public DisplayNameAttribute([NotNull] string displayName) : this(new DisplayNameResolver(displayName))
        {
        }

        private void OnDisplayNameChanged(object sender, EventArgs e)
        {
            RaisePropertyChanged(nameof(DisplayName));
        }

        public IDisplayNameResolver NameResolver
        {
            get => nameResolver;
            set
            {
                if (nameResolver == value)
                {
                    return;
                }

                // DisplayName depends on the resolver, yet only NameResolver is announced here.
                if (nameResolver != null)
                {
                    nameResolver.DisplayNameChanged -= OnDisplayNameChanged;
                }

                nameResolver = value;
                if (nameResolver != null)
                {
                    nameResolver.DisplayNameChanged += OnDisplayNameChanged;
                }

                RaisePropertyChanged(nameof(NameResolver));
            }
        }

        /// <summary>
        ///     Gets the display name of the parameter held by the resolver. If no resolver is set, the value will be null;
        /// </summary>
        public string DisplayName => NameResolver?.DisplayName;
    }
}
