/*
 * Converts KRL-side values, frames and enumeration texts, into the configuration's own types, and
 * maps supply voltages to intermediate voltages through a fixed table. Enumeration texts are
 * matched exactly against case labels, and the integer voltage overload routes through
 * ToSupplyVoltage(int) before the table lookup.
 */
using System;
using BelneVel.Atoms.Kinematic;
using BelneVel.Krl.CodeGeneration.KrlDataTypes;
using BelneVel.MadaConfiguration.KrcTypes;
using BelneVel.Krl.CodeGeneration.PredefinedDataTypes;

namespace BelneVel.MadaConfiguration.Atomizers
{
    public static class ConverterExtensions
    {
        public static Frame ToFrame(this KrlFrameClass input)
        {
            // The components are passed to the Frame constructor in X, Y, Z, A, B, C order.
            return new Frame(input.X, input.Y, input.Z, input.A, input.B, input.C);
        }

        public static IndividualMames ToIndividualMames(this KrlEnumerationClass input)
        {
            // Matching is case-sensitive; any text outside the three labels throws an
            // ArgumentException that names the value.
            switch (input.Value.GetString())
            {
                case "NONE": return IndividualMames.NONE;
                case "HD": return IndividualMames.HD;
                case "RDC": return IndividualMames.RDC;
                default: throw new ArgumentException("Unknown enum value " + input.Value.GetString());
            }
        }

        public  static int ToIntermediateVoltage(SupplyVoltage supplyVoltage)
        {
            // Fixed lookup, e.g. SV400 gives 560; SV120 and Undefined have no entry and fall
            // through to the throwing default.
            switch (supplyVoltage)
            {
                case SupplyVoltage.SV200:
                    return 306;
                case SupplyVoltage.SV230:
                    return 320;
                case SupplyVoltage.SV380:
                    return 532;
                case SupplyVoltage.SV400:
                    return 560;
                case SupplyVoltage.SV440:
                    return 617;
                case SupplyVoltage.SV480:
                    return 673;
                default:
                    throw new ArgumentOutOfRangeException("supplyVoltage", supplyVoltage, string.Format("Cannot convert {0} into intermediate voltage", supplyVoltage));
            }
        }

        /// <summary>
        /// Chains two conversions, so it throws ArgumentOutOfRangeException either when the integer
        /// matches no enum member or when the matched member has no table entry.
        /// </summary>
        public static int ToIntermediateVoltage(int supplyVoltage)
        {
            return ToIntermediateVoltage(ToSupplyVoltage(supplyVoltage));
        }
        
        public static KinematicClass ToKinematicClass(this KrlEnumerationClass input)
        {
            switch (input.Value.GetString())
            {
                case "STANDARD": return KinematicClass.STANDARD;
                case "SPECIAL": return KinematicClass.SPECIAL;
                case "TEST": return KinematicClass.TEST;
                case "NONE": return KinematicClass.NONE;
                case "DELTA_KIN": return KinematicClass.DELTA_KIN;
                default:
                    throw new ArgumentException("Unknown enum value " + input.Value.GetString());
            }
        }

        /// <summary>
        /// Unlike the other enumeration converters, an unknown text yields SupplyVoltage.Undefined
        /// instead of throwing.
        /// </summary>
        public static SupplyVoltage ToSupplyVoltage(this KrlEnumerationClass input)
        {
            switch (input.Value.GetString())
            {
                case "SV120": return SupplyVoltage.SV120;
                case "SV200": return SupplyVoltage.SV200;
                case "SV230": return SupplyVoltage.SV230;
                case "SV380": return SupplyVoltage.SV380;
                case "SV400": return SupplyVoltage.SV400;
                case "SV440": return SupplyVoltage.SV440;
                case "SV480": return SupplyVoltage.SV480;
                default: return SupplyVoltage.Undefined;
            }
        }

        public static SupplyVoltage ToSupplyVoltage(int voltage)
        {
            // A member matches when its underlying value plus 400 equals the argument; the first
            // match in Enum.GetValues order is returned, and no match at all throws.
            foreach (SupplyVoltage suppyVoltage in Enum.GetValues(typeof (SupplyVoltage)))
            {
                if ((int) suppyVoltage + 400 == voltage)
                {
                    return suppyVoltage;
                }
            }

            throw new ArgumentOutOfRangeException("voltage", voltage, string.Format("Cannot convert {0} into supply voltage", voltage));
        }
    }
}
