/*
 * Data holders for a spline interpolator: an evaluation result, circle data, a geometric shape,
 * programmed derivatives, a motion profile with a fixed layout, and a segment info that bundles
 * them. The SplineInterpolatorSegmentInfo constructor creates each nested object and fills the
 * profile with defaults, so its nested objects and profile arrays are not null. The profile struct
 * sets explicit byte offsets and fixed-size marshaled arrays for use in native interop.
 */
namespace BelneVel.KernelSystem.Spline
{
  using BelneVel.KernelSystem;
  using BelneVel.KernelSystem.Math;

  // aggregate class because ref and out parameters are not supported through COM callables
  public class SplineInterpolatorEvaluationReturn
  {
    IFrame position;
    double[] externalAxesPositions;

    public SplineInterpolatorEvaluationReturn(IFrame position, double[] externalAxesPositions)
    {
      this.position = position;
      this.externalAxesPositions = externalAxesPositions;
    }
    
    public IFrame Position { 
      get { return position; }
      set { position = value; }
    }

    public double[] ExternalAxesPositions {
      get { return externalAxesPositions; }
      set { externalAxesPositions = value; }
    }
  }

  public class SplineInterpolatorCircData
  {
    public bool CA_Programmed;
    public double CA_Value;
    /// <summary>
    /// Each array has seven entries, and each element starts at its type's default value.
    /// </summary>
    public SplineAuxPointBehaviour[] AuxPtBeh = new SplineAuxPointBehaviour[7];
    public SplineTargetPointBehaviour[] TargetPtBeh = new SplineTargetPointBehaviour[7];
  }

  public class SplineInterpolatorGeoShape
  {
    /// <summary>
    /// Frame stays null until it is set, axisVel holds six values, and Status and Turn start at 0.
    /// </summary>
    public ulong SegNum;
    public IFrame Frame;

    public double[] axisVel = new double[6];
    public uint Status = 0;
    public uint Turn = 0;
  }

  //Class for derivatives and tension at target point segment end
  public class SplineInterpolatorProgDerivatives
  {
    public int IdProgDer;
    public int IdProgTen;
    public double[] CartDeri = new double[6];
    public double[] OriDeri = new double[6];
    /// <summary>
    /// Six rows of two values each, unlike the flat six-element arrays around it.
    /// </summary>
    public double[,] ExAxDeri = new double[6, 2];
    public double CartTension;
    public double OriTension;
    public double[] ExAxTension = new double[6];
  }

  // SplineInterpolatorProfileData represents motion profiles vel, acc and jerk.
  [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Explicit)]
  public struct SplineInterpolatorProfileData
  {
    /// <summary>
    /// Each offset follows from the sizes before it: 8 bytes per double, 48 per 6-double array and
    /// 96 per 12-double array. For example, axisVel starts at 16 and ends at 64, where
    /// axisE1ToE6Vel starts, and motorTorque ends at 480 + 96 = 576.
    /// </summary>
    [System.Runtime.InteropServices.FieldOffset(0)]
    public double cartVel;
    [System.Runtime.InteropServices.FieldOffset(8)] 
    public double oriVel;
    /// <summary>
    /// SizeConst fixes the inline length at 6 in the marshaled layout; in managed code the field is
    /// an array reference that stays null until assigned.
    /// </summary>
    [System.Runtime.InteropServices.FieldOffset(16)]
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 6)]
    public double[] axisVel;
    [System.Runtime.InteropServices.FieldOffset(64)]
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 6)]
    public double[] axisE1ToE6Vel;
    [System.Runtime.InteropServices.FieldOffset(112)]
    public double cartAcc;
    [System.Runtime.InteropServices.FieldOffset(120)]
    public double oriAcc;
    [System.Runtime.InteropServices.FieldOffset(128)]
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 6)]
    public double[] axisAcc;
    [System.Runtime.InteropServices.FieldOffset(176)]
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 6)]
    public double[] axisE1ToE6Acc;
    [System.Runtime.InteropServices.FieldOffset(224)]
    public double cartJerk;
    [System.Runtime.InteropServices.FieldOffset(232)]
    public double oriJerk;
    [System.Runtime.InteropServices.FieldOffset(240)]
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 6)]
    public double[] axisJerk;
    [System.Runtime.InteropServices.FieldOffset(288)]
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 6)]
    public double[] gearJerk;
    [System.Runtime.InteropServices.FieldOffset(336)]
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 6)]
    public double[] axisE1ToE6Jerk;
    /// <summary>
    /// The two torque arrays have 12 entries, twice the length of the axis arrays.
    /// </summary>
    [System.Runtime.InteropServices.FieldOffset(384)]
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 12)]
    public double[] gearTorque;
    [System.Runtime.InteropServices.FieldOffset(480)]
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 12)]
    public double[] motorTorque;

    // Initialize easily by assigning default values
    public void InitializeWithDefaults()
    {
	    // Sets fixed default limits and gives every array field a new array of its SizeConst
	    // length, so none stays null after this call.
	    this.cartVel = 2000.0;
	    this.cartAcc = 2300.0;
	    this.cartJerk= 50000.0;
	    this.oriVel  = 200.0;
	    this.oriAcc  = 100.0;
	    this.oriJerk = 5000.0;
      this.axisVel = new double[6] {140.0, 140.0, 140.0, 260.0, 245.0, 300.0};
      this.axisAcc = new double[6] {400.0, 350.0, 500.0, 500.0, 500.0, 500.0};
      this.axisJerk = new double[6] {5000.0, 5000.0, 5000.0, 5000.0, 5000.0, 5000.0};
      this.gearJerk = new double[6] {5000.0, 5000.0, 5000.0, 5000.0, 5000.0, 5000.0};
      this.axisE1ToE6Vel = new double[6] {90.0, 90.0, 90.0, 90.0, 90.0, 90.0};
      this.axisE1ToE6Acc = new double[6] {90.0, 90.0, 90.0, 90.0, 90.0, 90.0};
      this.axisE1ToE6Jerk = new double[6] {5000.0, 5000.0, 5000.0, 5000.0, 5000.0, 5000.0};
      this.gearTorque = new double[12] {0.000001, 0.000001, 0.000001, 0.000001, 0.000001, 0.000001, 0.000001, 0.000001, 0.000001, 0.000001, 0.000001, 0.000001};
      this.motorTorque = new double[12] {0.000001, 0.000001, 0.000001, 0.000001, 0.000001, 0.000001, 0.000001, 0.000001, 0.000001, 0.000001, 0.000001, 0.000001};
    }
  }

  public class SplineInterpolatorSegmentInfo
  {
    public SplineInterpolatorSegmentInfo()
    {
      this.Pos = new SplineInterpolatorGeoShape();
      this.CircData = new SplineInterpolatorCircData();
      // SegProfile is a struct field, so calling InitializeWithDefaults on it changes the stored
      // value in place; without this call the profile's arrays would be null.
      this.SegProfile.InitializeWithDefaults();
      this.ExtGeoShape = new SplineInterpolatorProgDerivatives();
    }
    /// <summary>
    /// Separate from Pos.SegNum; the constructor sets neither, so both start at 0.
    /// </summary>
    public ulong SegNum;
    public SplineInterpolatorGeoShape Pos;
    public double SStart;
    public double SLimit;
    public double SOffset;
    public SegmentType Type;
    public SplineInterpolatorCircData CircData;
    public bool PureNullSegment;
    public bool CartNullSegment;
    public OriType OriType;
    public bool IsOriRefSystemBase;
    public int ExAxIgnoreMask;
    public SplineInterpolatorProfileData SegProfile;
    public bool SegmentHasOwnValues;
    public SplineInterpolatorProgDerivatives ExtGeoShape;
  }
}
