using System;

namespace Landalia.TechnologyCore.ParameterAttributes
{
    /// <summary>
    ///     Represents a class that resolves to the specified name.
    /// </summary>
    public class DisplayNameResolver : IDisplayNameResolver
    {
        /// <summary>
        ///     The display name of the parameter.
        /// </summary>
        private string displayName;

        /// <summary>
        ///     Initialize a new instance of the DisplayNameResolver class.
        /// </summary>
        /// <param name="displayName">The static display name to use.</param>        
        public DisplayNameResolver(string displayName) : this(displayName, false)
        {
        }

        /// <summary>
        ///     Initialize a new instance of the DisplayNameResolver class.
        /// </summary>
        /// <param name="displayName">The display name to use.</param>
        /// <param name="isReadonly">The value indicating whether changing the display name is prohibited.</param>
        public DisplayNameResolver(string displayName, bool isReadonly)
        {
            this.displayName = displayName;
            IsReadonly = isReadonly;
        }

        /// <summary>
        ///    Gets the actual name to use.         
        /// </summary>
        public string DisplayName
        {
            get => displayName;
            set
            {
                // The readonly check comes before the equality check, so even assigning the
                // current name throws on a readonly resolver.
                if(IsReadonly)
                {
                    throw new InvalidOperationException("This display name resolver is readonly.");
                }
                
                // Assigning an unchanged name neither stores anything nor raises
                // DisplayNameChanged, which keeps listeners from refreshing for nothing.
                if(displayName == value)
                {
                    return;
                }

                displayName = value;

                // Raised only after the field is updated, so handlers that read DisplayName see
                // the new name.
                DisplayNameChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        ///     Gets the value indicating whether changing the display name is prohibited.
        /// </summary>
        public bool IsReadonly { get; }

        /// <summary>
        ///     This event is raised when the display name has changed.
        /// </summary>
        public event EventHandler DisplayNameChanged;
        

    }
}
