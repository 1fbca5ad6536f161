/*
 * Holds six ExKinType values, one for each of the KRL enumeration members ET1 to ET6, and writes
 * them into an existing KRL structure.
 */
using BelneVel.Krl.CodeGeneration;
using BelneVel.Krl.CodeGeneration.KrlDataTypes;

namespace BelneVel.MadaConfiguration.KrcTypes
{
    public struct ExKin
    {
        public ExKinType Et1 { get; set; }
        public ExKinType Et2 { get; set; }
        public ExKinType Et3 { get; set; }
        public ExKinType Et4 { get; set; }
        public ExKinType Et5 { get; set; }
        public ExKinType Et6 { get; set; }

        /// <summary>
        /// Each value is written as its enum name from ToString, so every ExKinType member name
        /// must match a KRL enumeration literal exactly. A numeric value with no named member would
        /// be written as its digits.
        /// </summary>
        public void FillStruct(KrlStructClass krlStruct)
        {
            ((KrlEnumerationClass)krlStruct["ET1"]).SetValue(Et1.ToString());
            ((KrlEnumerationClass)krlStruct["ET2"]).SetValue(Et2.ToString());
            ((KrlEnumerationClass)krlStruct["ET3"]).SetValue(Et3.ToString());
            ((KrlEnumerationClass)krlStruct["ET4"]).SetValue(Et4.ToString());
            ((KrlEnumerationClass)krlStruct["ET5"]).SetValue(Et5.ToString());
            ((KrlEnumerationClass)krlStruct["ET6"]).SetValue(Et6.ToString());
        }
    }
}
