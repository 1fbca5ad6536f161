/*
 * Gives named access to the five frames of an external transformation proxy and enumerates them in
 * chain order. Each getter and setter forwards to GetFrame or SetFrame with one
 * ExternalTransformationFrameType, and a null frame stands for a link that is absent. Axes yields
 * the root-to-axis1, axis1-to-axis2 and axis2-to-axis3 frames, stopping at the first missing one,
 * and AllFrames continues with flange and measurement pin.
 */
using System.Collections.Generic;
using BelneVel.Atoms.Kinematic;

namespace BelneVel.MadaConfiguration.Interfaces
{
  public static class ExternalTransformationProxyExtensions
  {
    public static Frame? GetRootAxis1(this IExternalTransformationProxy transformation)
    {
      return transformation.GetFrame(ExternalTransformationFrameType.RootAxis1);
    }

    public static Frame? GetAxis1Axis2(this IExternalTransformationProxy transformation)
    {
      return transformation.GetFrame(ExternalTransformationFrameType.Axis1Axis2);
    }

    public static Frame? GetAxis2Axis3(this IExternalTransformationProxy transformation)
    {
      return transformation.GetFrame(ExternalTransformationFrameType.Axis2Axis3);
    }

    public static Frame? GetFlange(this IExternalTransformationProxy transformation)
    {
      return transformation.GetFrame(ExternalTransformationFrameType.Flange);
    }

    public static Frame? GetMeasurementPin(this IExternalTransformationProxy transformation)
    {
      return transformation.GetFrame(ExternalTransformationFrameType.MeasurementPin);
    }

    /// <summary>
    /// The nullable parameter is forwarded unchanged, so the setters can also pass null to
    /// SetFrame.
    /// </summary>
    public static void SetRootAxis1(this IExternalTransformationProxy transformation, Frame? frame)
    {
      transformation.SetFrame(ExternalTransformationFrameType.RootAxis1, frame);
    }

    public static void SetAxis1Axis2(this IExternalTransformationProxy transformation, Frame? frame)
    {
       transformation.SetFrame(ExternalTransformationFrameType.Axis1Axis2, frame);
    }

    public static void SetAxis2Axis3(this IExternalTransformationProxy transformation, Frame? frame)
    {
       transformation.SetFrame(ExternalTransformationFrameType.Axis2Axis3, frame);
    }

    public static void SetFlange(this IExternalTransformationProxy transformation, Frame? frame)
    {
       transformation.SetFrame(ExternalTransformationFrameType.Flange, frame);
    }

    public static void SetMeasurementPin(this IExternalTransformationProxy transformation, Frame? frame)
    {
       transformation.SetFrame(ExternalTransformationFrameType.MeasurementPin, frame);
    }

    /// <summary>
    /// Frames are read lazily, when enumerated rather than when called. For example, with root and
    /// axis1-axis2 set but axis2-axis3 null, two frames are yielded, and a later axis3 frame is
    /// never reached.
    /// </summary>
    public static IEnumerable<Frame> Axes(this IExternalTransformationProxy transformation)
    {
      var frame = GetRootAxis1(transformation);
      if (frame == null) yield break;
      yield return frame.Value;

      frame = GetAxis1Axis2(transformation);
      if (frame == null) yield break;
      yield return frame.Value;

      frame = GetAxis2Axis3(transformation);
      if (frame == null) yield break;
      yield return frame.Value;
    }

    /// <summary>
    /// A gap among the axis frames does not stop this sequence, so with only the root frame and the
    /// flange set the result is those two frames. A missing flange, however, ends it before the
    /// measurement pin is read.
    /// </summary>
    public static IEnumerable<Frame> AllFrames(this IExternalTransformationProxy transformation)
    {
      foreach( var axisFrame in Axes( transformation ) )
      {
        yield return axisFrame;
      }

      var flange = GetFlange(transformation);
      if (flange == null)
        yield break;

      yield return flange.Value;

      var measurementPin = GetMeasurementPin(transformation);
      if (measurementPin == null)
        yield break;

      yield return measurementPin.Value;
    }
  }
}
