/*
 * Lists the two square sizes, 14 by 14 and 16 by 16, for error-state icons.
 */
using BelneVel.Controls;

namespace BelneVel.EditorsAdapter.Common.KrlModifications.Converters {
   public enum ErrorStateImageIconSize {
      Icon14x14,
      Icon16x16
   }
}
