using System;

namespace BelneVel.KernelSystemWrapper.Spline
{
    /// <summary>
    /// Structure, encapsulating the calculated data for a single trajectory segment.
    /// </summary>
    public class SplineInterpolatorSegmentInfo
    {
        #region fields

        /// <summary>
        /// Unique Segment number
        /// </summary>
        public ulong SegNum;
        /// <summary>
        /// (Target point)
        /// </summary>
        public SplineInterpolatorGeoShape Pos;
        /// <summary>
        /// Start of this segment on the total path
        /// </summary>
        public double SStart;
        /// <summary>
        /// End of this segment on the total path
        /// </summary>
        public double SLimit;
        /// <summary>
        /// DIN66312 as we have overlapping segments, we need to
        /// offset the sStart value, so that we only generate
        /// output, for the sectiojn, that is actually bound to
        /// this segment (ie not overlapped by another segment)
        /// offset is added to the sStart value (so negative values are
        /// valid as well)
        /// </summary>
        public double SOffset;
        public SegmentType Type;
        public SplineInterpolatorCircData CircData;

        /// <summary>
        /// this is only true, if BOTH the aux point and the target
        /// point are "identical" to their preceding point (or
        /// in the case of nth point, identical to each other)
        /// </summary>
        public bool PureNullSegment;
        /// <summary>
        /// - Already calculated -
        /// one or several of the cartesian axes have values within
        /// the limit but not null or identical (but pos and aux are
        /// different). Such a segment shouldn't start or end with a speed different from 0
        /// </summary>
        public bool CartNullSegment;
        public OriType OriType;
        public bool IsOriRefSystemBase;

        /// <summary>
        /// Shows, if the axes 7 till 12 are not interpolated, because they are
        /// asynchron / decoupled (async. external axes)
        /// the first (LSB) bit represents axis 7
        /// the last (MSB) bit represents axis 12
        /// </summary>
        public int ExAxIgnoreMask;
        
        /// <summary>
        /// A struct, so SegProfile is copied by value on assignment and when read from this field.
        /// Changes go through the field itself, e.g. SegProfile.cartVel = x.
        /// </summary>
        public SplineInterpolatorProfileData SegProfile;

        /// <summary>
        /// Has this Segment own values (even if they are not programmed)? - otherwise the
        /// segment uses values from previous segment, and/or the default values
        /// </summary>
        public bool SegmentHasOwnValues;

        /// <summary>
        /// External ProgDerivative: will be set by the application, if it connects the used spline
        /// via the ProgDerivative-Interface. Watch out, if some other elements disturbs the ProgDerivative-Interface.
        /// So ProgDerivatives will only work in the following logical connections:
        /// ParameterSet connected to Spline or function InterpolationCurveWithDerivatives() 
        /// </summary>
        public SplineInterpolatorProgDerivatives ExtGeoShape;

        #endregion fields

        #region constructor
        /// <summary>
        /// constructor initialize fields in segment
        /// </summary>
        public SplineInterpolatorSegmentInfo()
        {
            // All nested objects are created at once so that no field starts out null, and the
            // profile is filled with defaults before first use.
            Pos = new SplineInterpolatorGeoShape();
            CircData = new SplineInterpolatorCircData();
            SegProfile = new SplineInterpolatorProfileData();
            // Without this call the profile arrays stay null.
            SegProfile.InitializeWithDefaults();
            ExtGeoShape = new SplineInterpolatorProgDerivatives();
        }
        #endregion constructor

    }

}//namespace BelneVel.KernelSystemWrapper.Spline
