/*
 * Maps five KRL controller structures to serializable value types and back: AccCar, CP, E6Axis,
 * JerkStruc and MaxTool. Each static Convert builds a new value from a KRL object, and the
 * matching Fill method writes a value's members into an existing KRL object under the same member
 * names. Every Convert that takes a KrlStructClass first checks the TypeName and throws
 * ArgumentException on a mismatch. JerkStruc nests an E6Axis and reuses that type's Convert and
 * FillKrlE6AxisClass for its AX member. As structs, these values are copied on assignment, so the
 * mutating methods change only the instance they are called on.
 */
using System;
using JetBrains.Annotations;
using BelneVel.Krl.CodeGeneration;
using BelneVel.Krl.CodeGeneration.KrlDataTypes;
using BelneVel.Krl.CodeGeneration.PredefinedDataTypes;

namespace BelneVel.MadaConfiguration.KrcTypes
{
    [Serializable]
    public struct AccCar
    {
        /// <summary>
        /// Chaining to this() zero-fills every backing field, so the struct is fully assigned
        /// before the auto-property setters run.
        /// </summary>
        public AccCar(double x, double y, double z, double a, double b, double c, double abs)
            : this()
        {
            this.X = x;
            this.Y = y;
            this.Z = z;
            this.A = a;
            this.B = b;
            this.C = c;
            this.ABS = abs;
        }

        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
        public double A { get; set; }
        public double B { get; set; }
        public double C { get; set; }
        public double ABS { get; set; }

        /// <summary>
        /// Rejects null, and rejects any struct whose TypeName is not ACC_CAR, before reading X, Y,
        /// Z, A, B, C and ABS as doubles. The values are passed positionally in constructor order.
        /// </summary>
        public static AccCar Convert([NotNull] KrlStructClass input)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }

            if (input.TypeName != "ACC_CAR")
            {
                throw new ArgumentException("invalid struc type" + input.TypeName);
            }

            return new AccCar(
                (double)input.GetValue("X"),
                (double)input.GetValue("Y"),
                (double)input.GetValue("Z"),
                (double)input.GetValue("A"),
                (double)input.GetValue("B"),
                (double)input.GetValue("C"),
                (double)input.GetValue("ABS"));
        }

        /// <summary>
        /// Writes the seven values into the caller's KRL structure in place, under the same member
        /// names that Convert reads.
        /// </summary>
        public void FillKrlStruct([NotNull] KrlStructClass accCarStruct)
        {
            if (accCarStruct == null)
            {
                throw new ArgumentNullException("accCarStruct");
            }

            accCarStruct.SetValue("X", this.X);
            accCarStruct.SetValue("Y", this.Y);
            accCarStruct.SetValue("Z", this.Z);
            accCarStruct.SetValue("A", this.A);
            accCarStruct.SetValue("B", this.B);
            accCarStruct.SetValue("C", this.C);
            accCarStruct.SetValue("ABS", this.ABS);
        }
    }

    [Serializable]
    public struct CP
    {
        public CP(double cp, double ori1, double ori2)
            : this()
        {
            this.Cp = cp;
            this.Ori1 = ori1;
            this.Ori2 = ori2;
        }

        public double Cp { get; set; }
        public double Ori1 { get; set; }
        public double Ori2 { get; set; }

        /// <summary>
        /// Applies the same checks as AccCar.Convert, with TypeName CP. It builds the value with an
        /// object initializer instead of the constructor, which sets the same three properties.
        /// </summary>
        public static CP Convert([NotNull] KrlStructClass input)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }

            if (input.TypeName != "CP")
            {
                throw new ArgumentException("invalid struc type" + input.TypeName);
            }

            return new CP 
            {
                Cp = (double)input.GetValue("CP"), 
                Ori1 = (double)input.GetValue("ORI1"), 
                Ori2 = (double)input.GetValue("ORI2")
            };
        }

        /// <summary>
        /// Unlike Convert, this does no null check. It writes Cp, Ori1 and Ori2 under CP, ORI1 and
        /// ORI2.
        /// </summary>
        public void FillStruct(KrlStructClass krlStruct)
        {
            krlStruct.SetValue("CP", this.Cp);
            krlStruct.SetValue("ORI1", this.Ori1);
            krlStruct.SetValue("ORI2", this.Ori2);
        }
    }

    [Serializable]
    public struct E6Axis
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="E6Axis"/> struct.
        /// </summary>
        /// <param name="a1">The a1.</param>
        /// <param name="a2">The a2.</param>
        /// <param name="a3">The a3.</param>
        /// <param name="a4">The a4.</param>
        /// <param name="a5">The a5.</param>
        /// <param name="a6">The a6.</param>
        /// <param name="e1">The e1.</param>
        /// <param name="e2">The e2.</param>
        /// <param name="e3">The e3.</param>
        /// <param name="e4">The e4.</param>
        /// <param name="e5">The e5.</param>
        /// <param name="e6">The e6.</param>
        public E6Axis(double a1, double a2, double a3, double a4, double a5, double a6, double e1, double e2, double e3, double e4, double e5, double e6)
            : this()
        {
            this.A1 = a1;
            this.A2 = a2;
            this.A3 = a3;
            this.A4 = a4;
            this.A5 = a5;
            this.A6 = a6;
            this.E1 = e1;
            this.E2 = e2;
            this.E3 = e3;
            this.E4 = e4;
            this.E5 = e5;
            this.E6 = e6;
        }

        public double A1 { get; set; }
        public double A2 { get; set; }
        public double A3 { get; set; }
        public double A4 { get; set; }
        public double A5 { get; set; }
        public double A6 { get; set; }
        public double E1 { get; set; }
        public double E2 { get; set; }
        public double E3 { get; set; }
        public double E4 { get; set; }
        public double E5 { get; set; }
        public double E6 { get; set; }

        /// <summary>
        /// Copies all twelve axis values member by member from the KRL object. There is no TypeName
        /// check here, unlike the struct-based Convert methods.
        /// </summary>
        public static E6Axis Convert(KrlE6AxisClass input)
        {
            return new E6Axis 
            {
                A1 = input.A1, 
                A2 = input.A2, 
                A3 = input.A3, 
                A4 = input.A4, 
                A5 = input.A5, 
                A6 = input.A6, 
                E1 = input.E1, 
                E2 = input.E2, 
                E3 = input.E3, 
                E4 = input.E4, 
                E5 = input.E5, 
                E6 = input.E6
            };
        }

        /// <summary>
        /// Writes into the passed object itself. KrlE6AxisClass is a reference type, since
        /// JerkStruc.FillStruct uses it with as, so the caller sees the change.
        /// </summary>
        public void FillKrlE6AxisClass(KrlE6AxisClass input)
        {
            input.A1 = this.A1;
            input.A2 = this.A2;
            input.A3 = this.A3;
            input.A4 = this.A4;
            input.A5 = this.A5;
            input.A6 = this.A6;
            input.E1 = this.E1;
            input.E2 = this.E2;
            input.E3 = this.E3;
            input.E4 = this.E4;
            input.E5 = this.E5;
            input.E6 = this.E6;
        }

        /// <summary>
        /// Looks up a value by its exact, case-sensitive identifier, A1 to A6 or E1 to E6. For
        /// example, GetValue("E2") returns E2, while "a1" or "A7" throws
        /// ArgumentOutOfRangeException with the identifier as the parameter name.
        /// </summary>
        public double GetValue(string axisIdentifier)
        {
            switch (axisIdentifier)
            {
                case "A1": return this.A1;
                case "A2": return this.A2;
                case "A3": return this.A3;
                case "A4": return this.A4;
                case "A5": return this.A5;
                case "A6": return this.A6;
                case "E1": return this.E1;
                case "E2": return this.E2;
                case "E3": return this.E3;
                case "E4": return this.E4;
                case "E5": return this.E5;
                case "E6": return this.E6;
                default: throw new ArgumentOutOfRangeException(axisIdentifier);
            }
        }

        /// <summary>
        /// Follows the same identifier rules as GetValue. Calling this on a copy, such as the value
        /// returned by JerkStruc.Ax, changes only that copy, so read the value, set it and assign
        /// it back.
        /// </summary>
        public void SetValue(string axisIdentifier, double value)
        {
            switch (axisIdentifier)
            {
                case "A1": this.A1 = value;
                    break;
                case "A2": this.A2 = value;
                    break;
                case "A3": this.A3 = value;
                    break;
                case "A4": this.A4 = value;
                    break;
                case "A5": this.A5 = value;
                    break;
                case "A6": this.A6 = value;
                    break;
                case "E1": this.E1 = value;
                    break;
                case "E2": this.E2 = value;
                    break;
                case "E3": this.E3 = value;
                    break;
                case "E4": this.E4 = value;
                    break;
                case "E5": this.E5 = value;
                    break;
                case "E6": this.E6 = value;
                    break;
                default: throw new ArgumentOutOfRangeException(axisIdentifier);
            }
        }

        /// <summary>
        /// Returns a new array in the fixed order A1 to A6 followed by E1 to E6, so index 0 is A1,
        /// index 6 is E1 and index 11 is E6.
        /// </summary>
        public double[] ToArray()
        {
            return new[] { this.A1, this.A2, this.A3, this.A4, this.A5, this.A6, this.E1, this.E2, this.E3, this.E4, this.E5, this.E6 };
        }
    }

    [Serializable]
    public struct JerkStruc
    {
        public double Cp { get; set; }
        public double Ori { get; set; }
        /// <summary>
        /// Ax is a struct-typed property, so its getter returns a copy, and mutating the result
        /// does not change this JerkStruc.
        /// </summary>
        public E6Axis Ax { get; set; }

        public JerkStruc(double cp, double ori, E6Axis ax)
            : this()
        {
            this.Cp = cp;
            this.Ori = ori;
            this.Ax = ax;
        }

        /// <summary>
        /// Requires TypeName JERK_STRUC and reads CP and ORI as doubles. The AX member is cast
        /// directly to KrlE6AxisClass, so an AX of another type throws InvalidCastException before
        /// the result is built.
        /// </summary>
        public static JerkStruc Convert(KrlStructClass input)
        {
            if (input.TypeName != "JERK_STRUC")
            {
                throw new ArgumentException("invalid struc type" + input.TypeName);
            }

            var a6Axis = (KrlE6AxisClass)input["AX"];

            return new JerkStruc
            {
                Cp = (double)input.GetValue("CP"), 
                Ori = (double)input.GetValue("ORI"), 
                Ax = E6Axis.Convert(a6Axis)
            };
        }

        /// <summary>
        /// Writes CP and ORI, then fills the existing AX object in place through
        /// E6Axis.FillKrlE6AxisClass instead of replacing it.
        /// </summary>
        public void FillStruct(KrlStructClass jerkMa)
        {
            jerkMa.SetValue("CP", this.Cp);
            jerkMa.SetValue("ORI", this.Ori);
            var a6Axis = jerkMa["AX"] as KrlE6AxisClass;
            this.Ax.FillKrlE6AxisClass(a6Axis);
        }
    }

    [Serializable]
    public struct MaxTool
    {
        /// <summary>
        /// The parameter order differs from the property declarations: loadM comes before loadJ.
        /// Positional calls must therefore pass LOAD_M before LOAD_J, as Convert does.
        /// </summary>
        public MaxTool(double loadCmR, double loadCmZ, double loadM, double loadJ, double toolR, double toolZ)
            : this()
        {
            this.LoadCmR = loadCmR;
            this.LoadCmZ = loadCmZ;
            this.LoadM = loadM;
            this.LoadJ = loadJ;
            this.ToolR = toolR;
            this.ToolZ = toolZ;
        }

        public double LoadCmR { get; set; }
        public double LoadCmZ { get; set; }
        public double LoadJ { get; set; }
        public double LoadM { get; set; }
        public double ToolR { get; set; }
        public double ToolZ { get; set; }

        /// <summary>
        /// Requires TypeName MAXTOOL, though it does no null check. It reads six doubles and passes
        /// them positionally in constructor order.
        /// </summary>
        public static MaxTool Convert(KrlStructClass input)
        {
            if (input.TypeName != "MAXTOOL")
            {
                throw new ArgumentException("invalid struc type" + input.TypeName);
            }

            return new MaxTool(
                (double)input.GetValue("LOAD_CM_R"),
                (double)input.GetValue("LOAD_CM_Z"),
                (double)input.GetValue("LOAD_M"),
                (double)input.GetValue("LOAD_J"),
                (double)input.GetValue("TOOL_R"),
                (double)input.GetValue("TOOL_Z"));
        }

        /// <summary>
        /// Writes the six values in place under the same KRL member names that Convert reads.
        /// </summary>
        public void FillKrlStruct(KrlStructClass toolLimits)
        {
            toolLimits.SetValue("LOAD_CM_R", this.LoadCmR);
            toolLimits.SetValue("LOAD_CM_Z", this.LoadCmZ);
            toolLimits.SetValue("LOAD_M", this.LoadM);
            toolLimits.SetValue("LOAD_J", this.LoadJ);
            toolLimits.SetValue("TOOL_R", this.ToolR);
            toolLimits.SetValue("TOOL_Z", this.ToolZ);
        }
    }
}
