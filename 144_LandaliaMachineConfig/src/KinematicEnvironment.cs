using System;

namespace Landalia.MachineConfig
{
    /// <summary>
    /// Specifies the different environment for machine usage
    /// </summary>
    [Flags]
    public enum KinematicEnvironment
    {
        /// <summary>
        /// No machine environment support.
        /// </summary>
        None = 0x0,
        /// <summary>
        /// Default machine environment support
        /// </summary>
        Default = 0x1,
        /// <summary>
        /// Clean room support
        /// </summary>
        Cleanroom = 0x2,
        /// <summary>
        /// Machine for sterile environments 
        /// </summary>
        HygenicMachine = 0x4,
        /// <summary>
        /// Machine for special connection
        /// </summary>
        SpecialConnection = 0x8,
        /// <summary>
        /// Machine for use in areas at risk for explosions
        /// </summary>
        ExplosionProofZone = 0x10,
        /// <summary>
        /// Machine has waterproof casing.
        /// </summary>
        Waterproof = 0x20,
        /// <summary>
        /// Machine for use in foundies
        /// </summary>
        Foundry = 0x40,
        /// <summary>
        /// Machine for use in the food industry
        /// </summary>
        Food = 0x80,
        /// <summary>
        /// Machine for high protection environment
        /// </summary>
        HighProtection = 0x100,
        /// <summary>
        /// Machine for cold environments
        /// </summary>
        Arctic = 0x200,
        /// <summary>
        /// Machine for use with a greater load of water and detergent
        /// </summary>
        Washdown = 0x400,
        /// <summary>
        /// Machine for use in the healthcare sector without special requirments
        /// </summary>
        Medical = 0x800,
        /// <summary>
        /// Machine for use with a high intertia
        /// </summary>
        HightIntertia = 0x1000,
        /// <summary>
        /// Machine for use in the healthcare sector with special requirements
        /// </summary>
        Healthcare = 0x2000
    }
}
