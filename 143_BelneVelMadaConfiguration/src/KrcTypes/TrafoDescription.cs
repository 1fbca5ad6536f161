/*
 * A list of frames that also carries a flange frame, an optional measurement-pin frame, a name
 * postfix and an external-axis sequence.
 */
using System.Collections.Generic;
using BelneVel.Atoms.Kinematic;
using BelneVel.MadaConfiguration.Interfaces;

namespace BelneVel.MadaConfiguration.KrcTypes
{
    public class TrafoDescription : List<Frame>
    {
        public Frame Flange { get; set; }
        public Frame? MeasurementPin { get; set; }

        public string TransformationNamePostfix { get; set; }
        public IList<ExternalAxis> AxisSequence { get; set; }
    }
}
