namespace BelneVel.MadaConfiguration.KrcTypes
{
    using System;

    using BelneVel.Krl.CodeGeneration;
    using BelneVel.Krl.CodeGeneration.KrlDataTypes;

    /// <summary>
    ///     Contains the data to parametrize the robot SPin model
    /// </summary>
    [Serializable]
    public struct Spin
    {
        /// <summary>
        ///     Ctor to create the SPin Data from a KrlStruct
        /// </summary>
        /// <param name="spinStruct">The data to parametrize the robot SPin model</param>
        public Spin(KrlStructClass spinStruct)
            : this()
        {
            // A null struct is rejected up front so the caller gets an ArgumentNullException
            // naming the parameter instead of a NullReferenceException on the first field lookup.
            if (spinStruct == null)
            {
                throw new ArgumentNullException("spinStruct");
            }

            // The casts assume each field holds the KRL type named here; a field typed otherwise
            // throws InvalidCastException, and the struct is filled field by field, so a failure
            // leaves nothing returned.
            this.SpinAxis = ((KrlIntegerClass)spinStruct["SPIN_AXIS"]).Value;
            this.SpinRadG = ((KrlRealClass)spinStruct["SPIN_RAD_G"]).Value;
            this.SpinRadH = ((KrlRealClass)spinStruct["SPIN_RAD_H"]).Value;
            this.SpinSg = ((KrlIntegerClass)spinStruct["SPIN_SG"]).Value;
            this.SpinBeta = ((KrlRealClass)spinStruct["SPIN_BETA"]).Value;
        }

        /// <summary>
        ///     S-Joint Angle Reference
        /// </summary>
        public double SpinBeta { get; set; }

        /// <summary>
        ///     Radius Distance G
        /// </summary>
        public double SpinRadG { get; set; }

        /// <summary>
        ///     Radius Distance H
        /// </summary>
        public double SpinRadH { get; set; }

        /// <summary>
        ///     Spin Joint offset and direction
        /// </summary>
        public int SpinSg { get; set; }

        /// <summary>
        ///     Arm addresses
        /// </summary>
        public int SpinAxis { get; set; }

        /// <summary>
        ///     Fill the values to Spin krl struct
        /// </summary>
        /// <param name="krlStruct">Spin krl struct</param>
        public void FillStruct(KrlStructClass krlStruct)
        {
            // Field names must match those read in the constructor, so a struct filled here and
            // read back gives the same values.
            krlStruct.SetValue("SPIN_AXIS", this.SpinAxis);
            krlStruct.SetValue("SPIN_RAD_G", this.SpinRadG);
            krlStruct.SetValue("SPIN_RAD_H", this.SpinRadH);
            krlStruct.SetValue("SPIN_SG", this.SpinSg);
            krlStruct.SetValue("SPIN_BETA", this.SpinBeta);
        }
    }

    /// <summary>
    ///     Contains the data to parametrize the robot TRPSpin
    /// </summary>
    [Serializable]
    public struct TrpSpin
    {
        /// <summary>
        ///     Ctor to create the TRPSpin data from a KrlStruct
        /// </summary>
        /// <param name="spinStruct">The data to parametrize the robot TRPSpin model</param>
        public TrpSpin(KrlStructClass spinStruct)
            : this()
        {
            // Null is rejected here so the error names the parameter rather than failing inside
            // the indexer.
            if (spinStruct == null)
            {
                throw new ArgumentNullException("spinStruct");
            }

            // Same contract as Spin: each TRPSP field must exist with the integer or real type
            // cast here, or the constructor throws before returning.
            this.Axis = ((KrlIntegerClass)spinStruct["TRPSP_AXIS"]).Value;
            this.CopAx = ((KrlIntegerClass)spinStruct["TRPSP_COP_AX"]).Value;
            this.TrpSpA = ((KrlRealClass)spinStruct["TRPSP_A"]).Value;
            this.TrpSpB = ((KrlRealClass)spinStruct["TRPSP_B"]).Value;
            this.TrpSpC = ((KrlRealClass)spinStruct["TRPSP_C"]).Value;
            this.TrpSpD = ((KrlRealClass)spinStruct["TRPSP_D"]).Value;
        }

        /// <summary>
        ///     Arm addresses
        /// </summary>
        public int Axis { get; set; }

        /// <summary>
        ///     TRPSpin cop axis
        /// </summary>
        public int CopAx { get; set; }

        /// <summary>
        ///     TRPSpin Paramter: a
        /// </summary>
        public double TrpSpA { get; set; }

        /// <summary>
        ///     TRPSpin paramter: b
        /// </summary>
        public double TrpSpB { get; set; }

        /// <summary>
        ///     TRPSpin parameter: c
        /// </summary>
        public double TrpSpC { get; set; }

        /// <summary>
        ///     TRPSpin paramter: d
        /// </summary>
        public double TrpSpD { get; set; }

        /// <summary>
        ///     Fill the values to TRPSpin krl struct
        /// </summary>
        /// <param name="krlStruct">TRPSpin krl struct</param>
        public void FillStruct(KrlStructClass krlStruct)
        {
            // Keep these names in step with the constructor so FillStruct and the constructor
            // round-trip each other.
            krlStruct.SetValue("TRPSP_AXIS", this.Axis);
            krlStruct.SetValue("TRPSP_COP_AX", this.CopAx);
            krlStruct.SetValue("TRPSP_A", this.TrpSpA);
            krlStruct.SetValue("TRPSP_B", this.TrpSpB);
            krlStruct.SetValue("TRPSP_C", this.TrpSpC);
            krlStruct.SetValue("TRPSP_D", this.TrpSpD);
        }
    }
}
