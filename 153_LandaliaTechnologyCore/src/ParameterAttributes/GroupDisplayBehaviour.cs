/*
 * Holds the display mode of a parameter group and raises a property change only when the mode
 * really changes. GetDefault returns a new user-driven instance on each call.
 */
using BelneVel.Krl2.Annotations;

namespace Landalia.TechnologyCore.ParameterAttributes
{
    public class GroupDisplayBehaviour : ParameterAttribute, IGroupDisplayBehaviour
    {
        private DisplayModes displayMode;

        public DisplayModes DisplayMode
        {
            get => displayMode;
            set
            {
                if (displayMode == value)
                {
                    return;
                }

                displayMode = value;
                RaisePropertyChanged(nameof(DisplayMode));
            }
        }

        public static IGroupDisplayBehaviour GetDefault()
        {
            return new GroupDisplayBehaviour(DisplayModes.UserDriven);
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="GroupDisplayBehaviour" /> class with the given display mode.
        /// </summary>
        public GroupDisplayBehaviour([NotNull] DisplayModes displayMode)
        {
            // Goes through the setter, so PropertyChanged is raised here only if the mode differs
            // from the field's default value.
            DisplayMode = displayMode;
        }
    }
}
