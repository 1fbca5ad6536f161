/*
 * A scope statement that holds a block of initialization code as a stored string, which OnCreated
 * seeds from a built-in default. It shows its display name, not the code.
 */
using System.Collections.Generic;
using LanviTix.Properties;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Statements;
using Properties = LanviTix.Programming.Statements.Properties;

namespace LanviTix.Programming.Statements
{
  using Icons;

  [PythonIdentifier("DefaultInitialization")]
  public class DefaultInitializationStatement : LanviTixScopeStatement, ICustomIcon, IPropertyProvider
  {
    public string IconName { get { return IconNames.DefaultInitializationStatementIcon; } }

    /// <summary>
    /// Yields an empty sequence, so the editor gets no descriptors and InitializationCode is not
    /// offered for editing through this provider.
    /// </summary>
    public IEnumerable<IPropertyDescriptor> GetProperties()
    {
      yield break;
    }

    public string InitializationCode
    {
      get { return this.GetPropertyValue("InitializationCode", string.Empty); }
      set { this.SetPropertyValue("InitializationCode", value); }
    }
    
    public override string ToString() => Name;

    protected override void OnCreated()
    {
      this.CreateProperty("InitializationCode", GetDefaultInitializationCode());

      Name = Properties.Resources.DefaultInitialization;
      base.OnCreated();
    }

    private static string GetDefaultInitializationCode()
    {
        // Three lines joined with CRLF. The leading spaces are kept as written, and there is no
        // line break after the last line.
        return "     GLOBAL INTERRUPT DECL 3 WHEN $STOPMESS==TRUE DO IR_STOPM ( )\r\n" +
               "    INTERRUPT ON 3 \r\n" +
               "    BAS (#INITMOV,0 )";
    }
  }
}
