/*
 * Declares a mapping from one ExternalAxisData value to a resulting ExternalAxisData value.
 */
using BelneVel.Krl2.Contracts;

namespace BelneVel.EditorsAdapter.Common.KrlModifications.Jobs.ExtenalAxis {
   public interface IExpressionExecutor {
      ExternalAxisData Execute (ExternalAxisData input);
   }
}
