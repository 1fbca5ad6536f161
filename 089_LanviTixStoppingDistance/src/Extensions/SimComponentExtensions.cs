using TelveVo.Create3D;

namespace LanviTix.StoppingDistance.Extensions
{
    using System.Linq;

    /// <summary>
    /// <see cref="ISimComponent"/> extension methods.
    /// </summary>
    public static class SimComponentExtensions
    {
        /// <summary>
        /// Gets Robot positioner from robot component (must be loaded in condition layer!).
        /// </summary>
        /// <param name="robotSimComponent">The robot sim object.</param>
        /// <returns>The positioner component that has an <see cref="IServoController"/>, or null.</returns>
        public static ISimComponent GetRobotPositioner(this ISimComponent robotSimComponent)
        {
            // Any exception in the lookup chain, such as a component not loaded in the condition
            // layer, yields null instead of propagating.
            try
            {
                // get positioner sim interface.
                ISimInterface positionerSimInterface =
                    robotSimComponent.RootNode.Behaviors.Where(behavior => behavior.Name == "RobotPositioner").FirstOrDefault() as ISimInterface;

                // get positioner sim object.
                ISimComponent positionerComponent = positionerSimInterface?.ConnectedComponents?.FirstOrDefault();
                // The first connected component counts only if one of its root behaviors is an
                // IServoController; otherwise null is returned even when a positioner is
                // connected.
                return positionerComponent?.RootNode.Behaviors.Where(behavior => behavior is IServoController).FirstOrDefault() is IServoController ? positionerComponent : null;
            }
            catch
            {
                return null;
            }
        }
    }
}
