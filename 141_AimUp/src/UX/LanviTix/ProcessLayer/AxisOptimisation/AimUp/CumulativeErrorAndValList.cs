using System.Collections.Generic;

namespace UX.LanviTix.ProcessLayer.AxisOptimisation.AimUp
{
    /// <summary>
    /// One candidate of the turn search: the values chosen for every position of an external joint
    /// and the error summed up over them.
    /// </summary>
    public class CumulativeErrorAndValList
    {
        public double CumulativeError { get; set; }

        public List<double> Vals { get; set; }
    }
}
