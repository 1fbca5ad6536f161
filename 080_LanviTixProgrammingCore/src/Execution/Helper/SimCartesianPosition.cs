/*
 * Shows a joint-space snapshot as a read-only Cartesian position structure with X, Y, Z, A, B, C,
 * S, T and E1–E6. The Cartesian values are worked out lazily: the first read of any component asks
 * the controller to convert the stored joint values in the world frame, and then all fourteen
 * fields are cached. SimMotionPosition handles structure access by name and calls
 * GetComponentValue here. Reads of A–T return what the conversion gives, which may be null, while
 * E1–E6 give 0 in place of null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using LanviTix.ProgrammingCore.Conversion;
using BelneVel.KrlInterpreter.MotionExecution;
using BelneVel.KrlInterpreter.MotionExecution.Types;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Execution.Helper
{
    internal class SimCartesianPosition : SimMotionPosition, IE6Pos
    {
        /// <summary>
        /// An empty E6Pos that the base class uses only for component types and type info.
        /// </summary>
        private static readonly E6Pos Default = new E6Pos();

        private readonly double[] robotJoints;
        private readonly double[] externalRobotJoints;
        private readonly IRobotController controller;

        /// <summary>
        /// Stays false until Init has filled the cached fields; the fields remain null before that.
        /// </summary>
        private bool isInit;

        private double? a;
        private double? b;
        private double? c;
        private double? x;
        private double? y;
        private double? z;
        private int? s;
        private int? t;
        private double? e1;
        private double? e2;
        private double? e3;
        private double? e4;
        private double? e5;
        private double? e6;

        public SimCartesianPosition(double[] robotJoints, double[] externalRobotJoints, IRobotController controller) : base(Default)
        {
            this.isInit = false;
            this.robotJoints = robotJoints;
            this.externalRobotJoints = externalRobotJoints;
            this.controller = controller;
        }

        public double? A
        {
            get
            {
                Init();
                return this.a;
            }
        }

        public double? B
        {
            get
            {
                Init();
                return this.b;
            }
        }

        public double? C
        {
            get
            {
                Init();
                return this.c;
            }
        }

        public double? X
        {
            get
            {
                Init();
                return this.x;
            }
        }

        public double? Y
        {
            get
            {
                Init();
                return this.y;
            }
        }

        public double? Z
        {
            get
            {
                Init();
                return this.z;
            }
        }

        public int? S
        {
            get
            {
                Init();
                return this.s;
            }
        }

        public int? T
        {
            get
            {
                Init();
                return this.t;
            }
        }

        /// <summary>
        /// Unlike the Cartesian components, a missing external axis reads as 0, so E1–E6 are never
        /// null.
        /// </summary>
        public double? E1
        {
            get
            {
                Init();
                return this.e1 ?? 0;
            }
        }

        public double? E2
        {
            get
            {
                Init();
                return this.e2 ?? 0;
            }
        }

        public double? E3
        {
            get
            {
                Init();
                return this.e3 ?? 0;
            }
        }

        public double? E4
        {
            get
            {
                Init();
                return this.e4 ?? 0;
            }
        }

        public double? E5
        {
            get
            {
                Init();
                return this.e5 ?? 0;
            }
        }

        public double? E6
        {
            get
            {
                Init();
                return this.e6 ?? 0;
            }
        }

        /// <summary>
        /// Stored as given; it is not used by the conversion or the enumeration.
        /// </summary>
        public object Supplement { get; set; }

        /// <summary>
        /// The clone shares the same joint arrays and controller but starts uninitialized, so it
        /// runs its own conversion on first read.
        /// </summary>
        public override object Clone()
        {
            return new SimCartesianPosition(this.robotJoints, this.externalRobotJoints, this.controller);
        }

        /// <summary>
        /// Fixed order of the fourteen components. Each yield reads a property, so enumerating
        /// starts the conversion.
        /// </summary>
        public override IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
            yield return new KeyValuePair<string, object>("X", X);
            yield return new KeyValuePair<string, object>("Y", Y);
            yield return new KeyValuePair<string, object>("Z", Z);
            yield return new KeyValuePair<string, object>("A", A);
            yield return new KeyValuePair<string, object>("B", B);
            yield return new KeyValuePair<string, object>("C", C);
            yield return new KeyValuePair<string, object>("S", S);
            yield return new KeyValuePair<string, object>("T", T);
            yield return new KeyValuePair<string, object>("E1", E1);
            yield return new KeyValuePair<string, object>("E2", E2);
            yield return new KeyValuePair<string, object>("E3", E3);
            yield return new KeyValuePair<string, object>("E4", E4);
            yield return new KeyValuePair<string, object>("E5", E5);
            yield return new KeyValuePair<string, object>("E6", E6);
        }

        /// <summary>
        /// Skips null entries. E1–E6 are never null, so they always appear; for example, A–C come
        /// first and end with "E6 0" when there is no sixth external axis.
        /// </summary>
        public override string ToString()
        {
            return "{ " +
                   string.Join(", ", this.Where(p => p.Value != null).Select(p => $"{p.Key} {FormatCartesianComponent(p.Value)}")) +
                   " }";
        }

        /// <summary>
        /// Matching ignores case because the name is changed to upper case, so "x" and "X" both
        /// return X. An unknown name returns null, which makes ContainsComponent false for it.
        /// </summary>
        protected override object GetComponentValue(string name)
        {
            if (name == null)
            {
                return null;
            }

            switch (name.ToUpperInvariant())
            {
                case "X":
                    return X;
                case "Y":
                    return Y;
                case "Z":
                    return Z;
                case "A":
                    return A;
                case "B":
                    return B;
                case "C":
                    return C;
                case "S":
                    return S;
                case "T":
                    return T;
                case "E1":
                    return E1;
                case "E2":
                    return E2;
                case "E3":
                    return E3;
                case "E4":
                    return E4;
                case "E5":
                    return E5;
                case "E6":
                    return E6;
            }

            return null;
        }

        /// <summary>
        /// Only the first call does the work. A target from the controller is filled with the world
        /// frame and then the stored joint values, and is converted to a KRL position. The using
        /// block releases the target once the values are copied.
        /// </summary>
        private void Init()
        {
            if (this.isInit)
            {
                return;
            }

            using (var target = this.controller.CreateTarget())
            {
                target.Fill(FrameData.World);
                target.Fill(new JointValues(this.robotJoints, this.externalRobotJoints));
                var pos = target.ToKrlPos();
                this.x = pos.X;
                this.y = pos.Y;
                this.z = pos.Z;

                this.a = pos.A;
                this.b = pos.B;
                this.c = pos.C;

                this.s = pos.S;
                this.t = pos.T;

                this.e1 = pos.E1;
                this.e2 = pos.E2;
                this.e3 = pos.E3;
                this.e4 = pos.E4;
                this.e5 = pos.E5;
                this.e6 = pos.E6;
            }

            this.isInit = true;
        }
        
        /// <summary>
        /// Numbers are formatted with the invariant culture, so 1.5 prints as "1.5" on any system
        /// locale. Values that do not implement IConvertible fall back to their own ToString.
        /// </summary>
        internal static string FormatCartesianComponent(object v)
        {
            IConvertible conv = v as IConvertible;
            if (conv == null)
                return v.ToString();
            return conv.ToString(CultureInfo.InvariantCulture);
        }
    }
}
