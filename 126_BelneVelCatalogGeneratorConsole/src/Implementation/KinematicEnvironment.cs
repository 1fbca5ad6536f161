/*
 * Defines combinable kinematic environment restrictions; each named value besides None takes its
 * own bit, so values join with bitwise OR, for example Cleanroom | Food gives 0x82.
 */
using System;

namespace BelneVel.CatalogGeneratorConsole.Implementation
{
    /// <summary>
    /// The available environment restriction vector.
    /// </summary>
    [Flags]
    public enum KinematicEnvironment
        {
            /// <summary>
            /// None sets no bit, so HasFlag(None) returns true for every value.
            /// </summary>
            None = 0x0,
            Default = 0x1,
            Cleanroom = 0x2,
            HygenicMachine = 0x4,
            SpecialConnection = 0x8,
            ExplosionProofZone = 0x10,
            Waterproof = 0x20,
            Foundry = 0x40,
            Food = 0x80,
            HighProtection = 0x100,
            Arctic = 0x200,
            Washdown = 0x400,
            Medical = 0x800
        } ;
}
