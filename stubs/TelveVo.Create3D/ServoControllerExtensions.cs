// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System.Collections.Generic;
using System.Linq;

namespace TelveVo.Create3D
{
    public static class ServoControllerExtensions
    {
        /// <summary>Poses the controller's joints in the order given.</summary>
        public static void SetJointValues(this IServoController controller, IEnumerable<double> values)
            => controller.SetJointValues(values.ToArray());
    }
}
