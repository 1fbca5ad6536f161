using System;
using JetBrains.Annotations;
using BelneVel.Krl.CodeGeneration.KrlDataTypes;

namespace BelneVel.MadaConfiguration.KrcTypes
{
    /// <summary>
    /// Describes the geometric configuration of the delta workspace in case the robot is a parallel robot
    /// </summary>
    [Serializable]
    public struct DeltaWorkspace
    {
        /// <summary>
        /// Assigning this first zeroes every field, which allows the property setters to run in a
        /// struct constructor. Mode is not a parameter and stays at its default.
        /// </summary>
        public DeltaWorkspace(double z1, double z2, double z3, double r1, double r2)
        {
            this = new DeltaWorkspace();
            this.Z1 = z1;
            this.Z2 = z2;
            this.Z3 = z3;
            this.R1 = r1;
            this.R2 = r2;
        }

        /// <summary>
        /// Gets or sets the first plane of base lever (in mm)
        /// </summary>
        public double Z1 { get; set; }

        /// <summary>
        /// Gets or sets the second plane of base lever (in mm)
        /// </summary>
        public double Z2 { get; set; }

        /// <summary>
        /// Gets or sets the third plane of base lever (in mm)
        /// </summary>
        public double Z3 { get; set; }
        
        /// <summary>
        /// Gets or sets the maximum distance from T axis to kinematics (in mm)
        /// </summary>
        public double R1 { get; set; }

        /// <summary>
        /// Gets or sets the maximum distance from TCP to B axis (in mm)
        /// </summary>
        public double R2 { get; set; }

        /// <summary>
        /// Gets or sets the delta workspace option
        /// </summary>
        public OnOffSwitch Mode { get; set; }

        /// <summary>
        /// Accepts only a KRL struct named DELTA_WORKSPACE and throws on null or any other type
        /// name.
        /// </summary>
        public static DeltaWorkspace Convert([NotNull] KrlStructClass input)
        {
            if (input == null)
            {
                throw new ArgumentNullException(nameof(input));
            }

            if (input.TypeName != "DELTA_WORKSPACE")
            {
                throw new ArgumentException("Invalid struct type " + input.TypeName);
            }

            var result = new DeltaWorkspace();
            result.Mode = GetMode(input);
            result.Z1 = (double)input.GetValue("Z1");
            result.Z2 = (double)input.GetValue("Z2");
            result.Z3 = (double)input.GetValue("Z3");
            result.R1 = (double)input.GetValue("R1");
            result.R2 = (double)input.GetValue("R2");

            return result;
        }

        private static OnOffSwitch GetMode(KrlStructClass krlStruct)
        {
            var krlEnum = (KrlEnumerationClass)krlStruct["MODE"];
            string name = krlEnum.Value.GetString();

            // Only the exact name "ON" gives On. Any other name, including a different case, gives
            // Off.
            return name == "ON" ? OnOffSwitch.On : OnOffSwitch.Off;
        }

        /// <summary>
        /// The MODE element must already exist as an enumeration. The numbers are written before
        /// Mode is checked, so an undefined Mode throws after Z1 to R2 have been set.
        /// </summary>
        public void FillKrlStruct([NotNull] KrlStructClass krlStruct)
        {
            if (krlStruct == null)
            {
                throw new ArgumentNullException(nameof(krlStruct));
            }

            krlStruct.SetValue("Z1", this.Z1);
            krlStruct.SetValue("Z2", this.Z2);
            krlStruct.SetValue("Z3", this.Z3);
            krlStruct.SetValue("R1", this.R1);
            krlStruct.SetValue("R2", this.R2);

            var krlEnum = (KrlEnumerationClass)krlStruct["MODE"];
            switch (this.Mode)
            {
                case OnOffSwitch.On:
                    krlEnum.SetValue("ON");
                    break;
                case OnOffSwitch.Off:
                    krlEnum.SetValue("OFF");
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
