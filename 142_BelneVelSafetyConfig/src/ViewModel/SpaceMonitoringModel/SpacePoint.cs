/*
 * Base point holding X, Y and Z coordinate registers that derived classes assign; PolygonNode sets
 * only X and Y, so Z stays null there.
 */
using BelneVel.CoreUtil.Attributes;
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using BelneVel.SafetyConfig.ViewModel.Model;
using BelneVel.SafetyConfig.ViewModel.ValueData;

namespace BelneVel.SafetyConfig.ViewModel.SpaceMonitoringModel
{
    /// <summary>
    ///     Represents a point in the 3D space.
    /// </summary>
    internal class SpacePoint : ParameterDataObject, ISafetySpacePoint
    {
        [UseAsMockUp]
        internal SpacePoint(ISafetyConfigBaseVM viewModel)
            : base(viewModel)
        {
        }

        public virtual string Name
        {
            // Null unless overridden; PolygonNode overrides it with a numbered name.
            get { return null; }
        }

        public IDoubleValueData X { get; internal set; }

        public IDoubleValueData Y { get; internal set; }

        public IDoubleValueData Z { get; internal set; }
    }
}
