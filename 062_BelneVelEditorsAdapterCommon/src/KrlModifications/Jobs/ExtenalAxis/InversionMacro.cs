namespace BelneVel.EditorsAdapter.Common.KrlModifications.Jobs.ExtenalAxis
{
   using Resources = BelneVel.EditorsAdapter.Common.Properties.Resources;

   /// <summary>
   /// Sets the axis to its old value with the opposite sign.
   /// </summary>
   public class InversionMacro : AxisMacroBase
   {
      public InversionMacro(IAdjustExternalAxisOptions options, string axis)
         : base(options, string.Format("Invert {0}", axis), Resources.InvertAxisMacroDescription, string.Format("{0} = -Old{0}", axis))
      {
      }
   }
}
