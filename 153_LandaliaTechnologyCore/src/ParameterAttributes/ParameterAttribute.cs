using System.ComponentModel;
using System.Runtime.CompilerServices;
using BelneVel.Krl2.Annotations;

namespace Landalia.TechnologyCore.ParameterAttributes
{
    /// <summary>
    /// Base for attachable parameter metadata, with attach and detach hooks and change
    /// notification.
    /// </summary>
    public abstract class ParameterAttribute : IParameterAttribute
    {
        [CanBeNull]
        private ICommandParameter parameter;

        /// <summary>
        ///     Gets or sets the parameter this instance is attached to.
        ///     Will be null when detached.
        /// </summary>
        [CanBeNull]
        public ICommandParameter Parameter
        {
            get => parameter;
            set
            {
                // Reassigning the same parameter skips the hooks, so attach logic never runs twice
                // for one parameter.
                if (Equals(value, parameter))
                {
                    return;
                }

                // The detach hook runs while Parameter still holds the old parameter, so overrides
                // can unsubscribe from it.
                if(parameter != null)
                {
                    BeforeRemovingFromParameter();
                }
                 
                parameter = value;

                // The attach hook runs after the field is set, so overrides see the new Parameter.
                if(parameter != null)
                {
                    AfterAddedToParameter();
                }

                // CallerMemberName fills in "Parameter" as the property name.
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     Invoked after the attribute has been added to an instance of <see cref="ICommandParameter"/>.
        /// </summary>        
        protected virtual void AfterAddedToParameter()
        {
        }

        /// <summary>
        ///     Invoked before the attribute has been removed from an instance of <see cref="ICommandParameter"/>.
        /// </summary>        
        public virtual void BeforeRemovingFromParameter()
        {
        }
 
        /// <summary>
        ///     Occurs when a property's value has been changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        ///     Raises the <see cref="PropertyChanged" /> event.
        /// </summary>
        /// <param name="propertyName">
        ///     The name of the property whose value has changed.
        ///     The default value is the name of the caller.
        /// </param>
        [NotifyPropertyChangedInvocator]
        protected virtual void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
