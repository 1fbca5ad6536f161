namespace BelneVel.EditorsAdapter.Common.KrlModifications.Jobs.ExtenalAxis
{
   using Resources = BelneVel.EditorsAdapter.Common.Properties.Resources;

   /// <summary>
   /// Moves the axis by an offset from its old value (the offset is edited in the formula).
   /// </summary>
   public class MoveAxisMacro : AxisMacroBase
   {
      public MoveAxisMacro(IAdjustExternalAxisOptions options, string axis)
         : base(options, string.Format("Move {0}", axis), Resources.MoveAxisMacroDescription, string.Format("{0} = Old{0} + 0.0", axis))
      {
      }
   }
}
