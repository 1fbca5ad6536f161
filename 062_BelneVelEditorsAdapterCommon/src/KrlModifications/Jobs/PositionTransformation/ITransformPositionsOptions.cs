/*
 * Declares position-transformation options that expose the frame and transformation to apply, with
 * an event carrying TransformationOptionsChangedEventArgs.
 */
namespace BelneVel.EditorsAdapter.Common.KrlModifications.Jobs.PositionTransformation {
   using System;
   using JetBrains.Annotations;
   using KinematicTransformation;

   public interface ITransformPositionsOptions : IModificationOptions {
      event EventHandler<TransformationOptionsChangedEventArgs> OptionsChanged;

      Frame Frame { get; }
      IPositionTransformation Transformation { get; }
   }
}
