/*
 * Declares a factory that builds a list of modification items, and a changeable item updated with
 * a position transformation plus the frame it applies in.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

namespace BelneVel.EditorsAdapter.Common.KrlModifications.Jobs {
   public interface IModificationItemFactory {
      IList<IModificationItem> CreateItems ();
   }
   
   public interface ITransformationItem : IModificationItemWithChange {
      void Update (KinematicTransformation.IPositionTransformation transformation, KinematicTransformation.Frame transformationFrame);
   }
}
