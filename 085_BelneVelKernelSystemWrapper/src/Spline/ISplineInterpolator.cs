/*
 * Describes a spline interpolator built from a start point and added segments. Each point carries
 * a frame, external axis positions, status, turn, profile data and axes to ignore. CalcShape and
 * CalcVelocityProfile each receive the previous spline. Time and virtual arc convert in both
 * directions, and Evaluate samples the path at a virtual arc.
 */
using System.Collections.Generic;
using BelneVel.KernelSystemWrapper.Math;

namespace BelneVel.KernelSystemWrapper.Spline
{
	public interface ISplineInterpolator
	{
		/// <summary>
		/// exAxIgnore is an AxisEnum flag set, so several external axes can be named in one value.
		/// </summary>
		void AddSegment(SegmentType type, IFrame position, IList<double> externalAxisPositions, int status, int turn, SplineInterpolatorProfileData profileData, AxisEnum exAxIgnore);
		void SetStartPoint(IFrame position, IList<double> externalAxisPositions, int status, int turn, SplineInterpolatorProfileData profileData, AxisEnum exAxIgnore);
		void SetBlendingFlag(bool blendingFlag);
		bool GetBlendingFlag();
		double GetBlendLength();
		double GetMaxLength();
		double GetBlendTime();
		double GetMaxTime();
		double GetArcLength(double virtualArc);
		void SetBlendingParams(SplineInterpolatorBlendingParams blendingParams);
		SplineInterpolatorBlendingParams GetBlendingParams();
		SplineInterpolatorSegmentInfo GetSegmentData(uint nrOfSegment);
		void CalcShape(ISplineInterpolator prevSpline);
		void CalcVelocityProfile(ISplineInterpolator prevSpline);
		double CalcTimeToVirtualArc(double time);
		double CalcVirtualArcToTime(double virtualArc);
		SplineInterpolatorEvaluationReturn Evaluate(double virtualArc);
		uint GetNumMotionNodes();
	}
}
