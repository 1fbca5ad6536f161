/*
 * Carries the values of a cylindric workspace as integers: X, Y, Z, A, B, C, Z1, Z2 and a radius,
 * together with a name, a Reference and a monitoring mode. FillStruct copies these into an
 * existing KRL structure. It writes the numeric members first and then the two enumerations,
 * REFERENCE and MODE.
 */
using System;
using JetBrains.Annotations;
using BelneVel.Krl.CodeGeneration;
using BelneVel.Krl.CodeGeneration.KrlDataTypes;

namespace BelneVel.MadaConfiguration.KrcTypes
{
    public struct CylindricWorkspace
    {
        public int X { get; set; }
        public int Y { get; set; }
        public int Z { get; set; }
        public int A { get; set; }
        public int B { get; set; }
        public int C { get; set; }
        public int Z1 { get; set; }
        public int Z2 { get; set; }
        public int Radius { get; set; }
        /// <summary>
        /// Name has no matching KRL member here, and FillStruct does not write it.
        /// </summary>
        public string Name { get; set; }
        public BoxMode Mode { get; set; }
        public Reference Reference { get; set; }

        public void FillStruct([NotNull] KrlStructClass krlStruct)
        {
            if (krlStruct == null)
            {
                throw new ArgumentNullException("krlStruct");
            }

            // Each int goes to the KRL member of the same name, except Radius, which is stored
            // under R.
            krlStruct.SetValue("X", X);
            krlStruct.SetValue("Y", Y);
            krlStruct.SetValue("Z", Z);
            krlStruct.SetValue("A", A);
            krlStruct.SetValue("B", B);
            krlStruct.SetValue("C", C);
            krlStruct.SetValue("Z1", Z1);
            krlStruct.SetValue("Z2", Z2);
            krlStruct.SetValue("R", Radius);

            // Reference maps to the literals WORLD and ROBROOT. Any other value throws
            // ArgumentOutOfRangeException after the numeric members have already been written.
            var enumerationClass = krlStruct["REFERENCE"] as KrlEnumerationClass;
            switch (Reference)
            {
                case Reference.World:
                    enumerationClass.SetValue("WORLD");
                    break;
                case Reference.Robroot:
                    enumerationClass.SetValue("ROBROOT");
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            enumerationClass = krlStruct["MODE"] as KrlEnumerationClass;

            // Mode uses the same literal table as AxisWorkspace.FillStruct, including InsideSop
            // written as INSIDE_STOP. An unlisted value throws after REFERENCE has already been
            // set.
            switch (Mode)
            {
                case BoxMode.Off:
                    enumerationClass.SetValue("OFF");
                    break;
                case BoxMode.Inside:
                    enumerationClass.SetValue("INSIDE");
                    break;
                case BoxMode.Outside:
                    enumerationClass.SetValue("OUTSIDE");
                    break;
                case BoxMode.InsideSop:
                    enumerationClass.SetValue("INSIDE_STOP");
                    break;
                case BoxMode.OutsideStop:
                    enumerationClass.SetValue("OUTSIDE_STOP");
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
