/*
 * Links a parameter to another command parameter that holds its position name. A property change
 * is raised only when a parameter that is not Equals to the current one is assigned.
 */
namespace Landalia.TechnologyCore.ParameterAttributes
{
    /// <inheritdoc />
    public class PositionAttribute : ParameterAttribute, IPositionParameter
    {
        private ICommandParameter positionName;

        /// <inheritdoc />
        public ICommandParameter PositionNameParameter
        {
            get => positionName;
            set
            {
                if (Equals(positionName, value))
                {
                    return;
                }

                positionName = value;
                RaisePropertyChanged(nameof(PositionNameParameter));
            }
        }
    }
}
