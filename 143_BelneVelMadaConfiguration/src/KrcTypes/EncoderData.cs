using System;

namespace BelneVel.MadaConfiguration.KrcTypes
{
    /// <summary>
    /// Describes an encoder
    /// </summary>
    [Serializable]
    public struct EncoderData
    {
        /// <summary>
        /// Indicates wether the is at least one absolute encoder present 
        /// </summary>
        public bool Available { get; set; }

        /// <summary>
        /// Indicates whether the encoder is linearly or rotationally uncertain. 
        /// Should be set to false
        /// </summary>
        /// <remarks>Only used for internal representation</remarks>
        public bool? IsLinear { get; set; }

        /// <summary>
        /// Encoder zero point [].
        /// Set by commissioning. 
        /// Should be set to 0
        /// </summary>
        public double Offset { get; set; }

        /// <summary>
        /// Gear ratio from motor to encoder (always a fraction)
        /// </summary>
        public string RatioMotorEncoder { get; set; }
    }
}
