namespace BelneVel.EditorsAdapter.Common.KrlModifications.Jobs.ExtenalAxis
{
   using Resources = BelneVel.EditorsAdapter.Common.Properties.Resources;

   /// <summary>
   /// Sets the target axis to the old value of the source axis.
   /// </summary>
   public class CopyAxisMacro : AxisMacroBase
   {
      public CopyAxisMacro(IAdjustExternalAxisOptions options, string source, string target)
         : base(options, string.Format("Copy {0} to {1}", source, target), Resources.CopyAxisMacroDescription, string.Format("{1} = Old{0}", source, target))
      {
      }
   }
}
