/*
 * Fixed-layout record of the velocity, acceleration, jerk and torque values for one programmed
 * point, laid out for marshaling as one flat block of doubles. Each velocity and acceleration
 * group holds a Cartesian value, an orientation value, six robot-axis values and six external-axis
 * values. The jerk group also holds six gear values, and each torque array has twelve entries. In
 * a default-constructed struct the array fields are null until InitializeWithDefaults runs, as it
 * does in the SplineInterpolatorSegmentInfo constructor.
 */
using System.Runtime.InteropServices;

namespace BelneVel.KernelSystemWrapper.Spline
{
    /// <summary>
    /// Structure, encapsulating the values of a single given programmed point (aka
    /// "profile"), encapsulating the DYN values defined in DIN66312 "Diagramm 1 bis
    /// 7"\n.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct SplineInterpolatorProfileData
    {
        #region fields

        [FieldOffset(0)]
        public double cartVel;
        [FieldOffset(8)]
        public double oriVel;
        /// <summary>
        /// Six inline doubles take 6×8 = 48 bytes, so this field spans offsets 16 to 64, where the
        /// next field starts.
        /// </summary>
        [FieldOffset(16)]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public double[] axisVel;
        [FieldOffset(64)]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public double[] axisE1ToE6Vel;

        [FieldOffset(112)]            
        public double cartAcc;
        [FieldOffset(120)]
        public double oriAcc;
        [FieldOffset(128)]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public double[] axisAcc;
        [FieldOffset(176)]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public double[] axisE1ToE6Acc;
        
        [FieldOffset(224)]            
        public double cartJerk;
        [FieldOffset(232)]
        public double oriJerk;
        [FieldOffset(240)]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public double[] axisJerk;
        [FieldOffset(288)]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public double[] gearJerk;
        [FieldOffset(336)]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public double[] axisE1ToE6Jerk;
        /// <summary>
        /// Twelve inline doubles span offsets 384 to 480, and motorTorque then ends at 576, the
        /// marshaled size of the struct.
        /// </summary>
        [FieldOffset(384)]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
        public double[] gearTorque;
        [FieldOffset(480)]
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
        public double[] motorTorque;

        #endregion
        #region methods
        /// <summary>
        /// Overwrites every field with fixed values and allocates arrays whose lengths match their
        /// SizeConst: six for the axis and gear arrays, twelve for the torques.
        /// </summary>
        public void InitializeWithDefaults()
        {
            cartVel = 2000;
            cartAcc = 2300;
            cartJerk = 50000;
            oriVel = 200;
            oriAcc = 100;
            oriJerk = 5000;
            axisVel = new double[] { 140, 140, 140, 260, 245, 300 };
            axisAcc = new double[] { 400, 350, 500, 500, 500, 500 };
            axisJerk = new double[] { 5000, 5000, 5000, 5000, 5000, 5000 };
            gearJerk = new double[] { 5000, 5000, 5000, 5000, 5000, 5000 };
            // Specials external Axis (URSI)
            axisE1ToE6Vel = new double[] { 90, 90, 90, 90, 90, 90 };
            axisE1ToE6Acc = new double[] { 90, 90, 90, 90, 90, 90 };
            axisE1ToE6Jerk = new double[] { 5000, 5000, 5000, 5000, 5000, 5000 };
            gearTorque = new double[] { 1e-06, 1e-06, 1e-06, 1e-06, 1e-06, 1e-06, 1e-06, 1e-06, 1e-06, 1e-06, 1e-06, 1e-06 };
            motorTorque = new double[] { 1e-06, 1e-06, 1e-06, 1e-06, 1e-06, 1e-06, 1e-06, 1e-06, 1e-06, 1e-06, 1e-06, 1e-06 };
        }
        #endregion methods
    }
}
