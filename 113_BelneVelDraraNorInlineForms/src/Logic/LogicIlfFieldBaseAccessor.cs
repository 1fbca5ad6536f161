/*
 * Reports a logic field as visible only when it has a field base that is itself visible; a missing
 * field base counts as hidden.
 */
using BelneVel.DraraNor.InlineForms.Interfaces;


namespace BelneVel.DraraNor.InlineForms.Logic
{
  public class LogicIlfFieldBaseAccessor : ILogicIlfFieldBaseAccessor
  {
    /// <summary>
    ///  GetFieldBaseVisibility-Funktion mit FieldBase-Check.
    /// </summary>
    public virtual bool GetFieldBaseVisibility(IInlineFormLogicField field)
    {
      return (field.InlineFormFieldBase != null && field.InlineFormFieldBase.IsVisible);
    }

  }
}
