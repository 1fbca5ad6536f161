using System;

namespace BelneVel.MadaConfiguration.KrcTypes
{
    /// <summary>
    /// Describes the available mounting configuration of the auxiliary mechanism
    /// </summary>
    [Serializable]
    public struct MachineMontageVariantsInfo
    {
        /// <summary>
        /// Tells if the auxiliary mechanism can be mounted on floor 
        /// </summary>
        public string Floor { get; set; }

        /// <summary>
        /// Tells if the auxiliary mechanism can be mounted on ceiling 
        /// </summary>
        public string Ceiling { get; set; }

        /// <summary>
        /// Tells if the auxiliary mechanism can be mounted on wall 
        /// </summary>
        public string Wall { get; set; }
    }
}
