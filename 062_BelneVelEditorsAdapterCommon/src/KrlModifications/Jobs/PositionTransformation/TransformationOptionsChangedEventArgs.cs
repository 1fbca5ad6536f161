/*
 * Carries a transformation frame and the position transformation it belongs to, for handlers of a
 * transformation-options change; both are set once in the constructor and then read-only.
 */
using System;
using BelneVel.EditorsAdapter.Common.KinematicTransformation;

namespace BelneVel.EditorsAdapter.Common.KrlModifications.Jobs.PositionTransformation
{
  public class TransformationOptionsChangedEventArgs : EventArgs
  {
    public TransformationOptionsChangedEventArgs(Frame transformationFrame, IPositionTransformation transformation)
    {
      TransformationFrame = transformationFrame;
      Transformation = transformation;
    }

    public IPositionTransformation Transformation { get; private set; }

    public Frame TransformationFrame { get; private set; }
  }
}
