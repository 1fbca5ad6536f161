/*
 * Declares an item updated by a caller-given function that maps old external-axis data to new
 * data.
 */
using System;
using BelneVel.Krl2.Contracts;

namespace BelneVel.EditorsAdapter.Common.KrlModifications.Jobs.ExtenalAxis {
   public interface IAdjustExternalAxisItem : IModificationItemWithChange {
      void Update (Func<ExternalAxisData, ExternalAxisData> transformation);
   }
}
