/*
 * Carries the three values of a DHART structure and copies them to and from a KRL struct.
 * FillStruct writes DHART_A, DHART_D and DHART_ALPHA. FillByStruct first requires the struct's
 * TypeName to be DHART, throwing InvalidOperationException otherwise, and then reads the same
 * three members as KrlRealClass values into this instance.
 */
using System;
using BelneVel.Krl.CodeGeneration.KrlDataTypes;

namespace BelneVel.MadaConfiguration.KrcTypes
{
    [Serializable]
    public struct DHart
    {
        public double A { get; set; }
        public double D { get; set; }
        public double Alpha { get; set; }

        public void FillStruct(KrlStructClass krlStruct)
        {
            krlStruct.SetValue("DHART_A", A);
            krlStruct.SetValue("DHART_D", D);
            krlStruct.SetValue("DHART_ALPHA", Alpha);
        }

        public void FillByStruct(KrlStructClass dHart)
        {
            if (dHart.TypeName != "DHART")
            {
                throw new InvalidOperationException("Expected Struct of Type DHART");
            }
            this.A = (dHart["DHART_A"] as KrlRealClass).Value;
            this.D = (dHart["DHART_D"] as KrlRealClass).Value;
            this.Alpha = (dHart["DHART_ALPHA"] as KrlRealClass).Value;
        }
    }
}
