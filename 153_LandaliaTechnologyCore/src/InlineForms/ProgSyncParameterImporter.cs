/*
 * Fills a program-synchronisation form's parameters from KRL. IsProgSyncStatement recognises a
 * three-argument SYNCCMD call whose first argument is the ProgSync enumeration. Import from code
 * switches to expression mode and takes the sync label and list number when they are constants.
 * Import from a params fold only switches to inline mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;

namespace Landalia.TechnologyCore.InlineForms
{
  public class ProgSyncParameterImporter : DefaultKrlParameterImporter
  {
    public ProgSyncParameterImporter([NotNull] IParameterContainer inlineForm)
        : base(inlineForm)
    {
    }

    public static bool IsProgSyncStatement(IKrlStatement statement)
    {
      return IsProgSyncStatement(statement, out IKrlCall _);
    }

    protected override void ImportParameterFromParamsFold(IDictionary<string, string> parameterDictionary)
    {
      // only the main structure is updated here as no additional data has to be imported
      base.ImportParameterFromParamsFold(parameterDictionary);

      // A fold import marks the form as inline mode.
      ImportParameter("UseInlineForm", () => true);
    }

    /// <summary>
    /// Non-calls, other function names and argument counts other than three all return false.
    /// progSynCall stays null unless the method returns true.
    /// </summary>
    public static bool IsProgSyncStatement(IKrlStatement statement, out IKrlCall progSynCall)
    {
      progSynCall = default(IKrlCall);

      if (statement is IKrlCall call)
      {
        if (!string.Equals(call.FunctionName, "SYNCCMD", StringComparison.OrdinalIgnoreCase) || call.Arguments.Count != 3)
        {
          return false;
        }
        if (call.Arguments[0].TryGetConstantEnumeration(out string fctId) && string.Equals(fctId, "ProgSync", StringComparison.OrdinalIgnoreCase))
        {
          progSynCall = call;
          return true;
        }
      }

      return false;
    }

    protected override void ImportParametersFromCode(IKrlStatement[] statements)
    {
      // call base method because it's responsible for comment import
      base.ImportParametersFromCode(statements);

      IKrlStatement statement = statements.FirstOrDefault();
      // Only the first statement counts. An empty array yields null, which is not an IKrlCall, so
      // nothing beyond the base import happens.
      if (IsProgSyncStatement(statement, out IKrlCall progSyncStatement))
      {
        ImportProgSync(progSyncStatement);
      }
    }

    private void ImportProgSync(IKrlCall call)
    {
      // Statements imported from code are shown in expression mode.
      ImportParameter("UseInlineForm", () => false);

      // SyncId and SyncList change only when their arguments are constants of the expected kind;
      // otherwise they keep their current values.
      if (call.Arguments[1] != null && call.Arguments[1].TryGetConstantString(out string syncLabel))
      {
        ImportParameter("SyncId", ()=> syncLabel );
      }
      if (call.Arguments[2] != null && call.Arguments[2].TryGetConstantInteger(out int syncList))
      {
        ImportParameter("SyncList", () => syncList);
      }
    }

    /// <summary>
    /// Leaves out any parameter the form does not define.
    /// </summary>
    private void ImportParameter<TValue>(string parameterIdentifier, Func<TValue> valueSelector)
    {
      ICommandParameter parameter = InlineForm.GetParameter(parameterIdentifier);
      if (parameter == null)
      {
        return;
      }

      parameter.Value = valueSelector.Invoke();
    }
  }
}
