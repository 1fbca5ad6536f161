/*
 * Builds an external-axis macro that swaps two axes, each taking the other's old value.
 */
namespace BelneVel.EditorsAdapter.Common.KrlModifications.Jobs.ExtenalAxis
{
   using Resources = BelneVel.EditorsAdapter.Common.Properties.Resources;

   /// <summary>
   /// Exchanges the old values of two axes.
   /// </summary>
   public class ExchangeAxisMacro : AxisMacroBase
   {
      /// <summary>
      /// With first "E1" and second "E2" the name is "Exchange E1 and E2" and the expression is "E1
      /// = OldE2; E2 = OldE1".
      /// </summary>
      public ExchangeAxisMacro(IAdjustExternalAxisOptions options, string first, string second)
         : base(options, string.Format("Exchange {0} and {1}", first, second), Resources.ExchangeAxisMacroDescription, string.Format("{0} = Old{1}; {1} = Old{0}", first, second))
      {
      }
   }
}
