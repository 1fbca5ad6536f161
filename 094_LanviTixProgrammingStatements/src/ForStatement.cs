/*
 * Models a FOR loop whose counter name, start and end values, step size and two comments are
 * stored properties, rendered as a FOR header by ToString. GetProperties also adds a button that
 * declares the counter variable in the routine. The button is shown only while no variable
 * declaration with that name exists. That check runs again when the counter name changes and after
 * each click.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LanviTix.Programming.Statements.Commands;
using LanviTix.Programming.Statements.PropertyEditor;
using LanviTix.Properties;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Statements;

namespace LanviTix.Programming.Statements
{
  using Icons;

  [PythonIdentifier("For", "ForLoop")]
  public class ForStatement : LanviTixScopeStatement, ICustomIcon, IPropertyProvider, ILanviTixConditionalEntryStatement
  {
    public string IconName { get { return IconNames.ForStatementIcon; } }

    /// <summary>
    /// Because this is a lazy iterator, the button handler and the value-changed handler are
    /// attached only when enumeration reaches the last descriptor.
    /// </summary>
    public IEnumerable<IPropertyDescriptor> GetProperties()
    {
      // Kept in a variable so the button and visibility callbacks read its current Value at the
      // moment they run.
      var counterNameProperty = PropertySetup.For(GetProperty("CounterName"))
        .WithDisplayName(Properties.Resources.CounterNameDisplayName);
      yield return counterNameProperty;

      yield return PropertySetup.For(GetProperty("StartValue")).WithDisplayName(Properties.Resources.StartValueDisplayName);

      yield return PropertySetup.For(GetProperty("EndValue")).WithDisplayName(Properties.Resources.EndValueDisplayName);

      yield return PropertySetup.For(GetProperty("StepSize"))
        .WithDisplayName(Properties.Resources.StepSizeDisplayName);

      yield return PropertySetup.For(GetProperty("Comment")).WithDisplayName(Properties.Resources.CommentDisplayName);

      yield return PropertySetup.For(GetProperty("EndForComment"))
        .WithDisplayName(Properties.Resources.EndForCommentDisplayName);

      var createButtonProperty = PropertySetup.For<string>("CountVariableButton")
        .WithDisplayName(Properties.Resources.CreateCounterVariable);

      // A click declares the counter in the routine, then checks visibility again, which hides the
      // button once the declaration exists.
      createButtonProperty.UseButton(() =>
        OnCreateClick(this, createButtonProperty, counterNameProperty));

      counterNameProperty.OnPropertyValueChanged(() =>
        UpdateCreateVisibility(this, createButtonProperty, counterNameProperty));

      // Sets the starting visibility before the button is handed out, so it does not appear for a
      // counter that is already declared.
      UpdateCreateVisibility(this, createButtonProperty, counterNameProperty);
      yield return createButtonProperty;
    }

    public string CounterName
    {
      // "I" is only the fallback for an absent property; OnCreated stores "COUNTER".
      get { return this.GetPropertyValue("CounterName", "I"); }
      set { this.SetPropertyValue("CounterName", value); }
    }

    public string EndValue
    {
      get { return this.GetPropertyValue("EndValue", "10");}
      set { this.SetPropertyValue("EndValue", value); }
    }

    public string StartValue
    {
      get { return this.GetPropertyValue("StartValue", "1"); }
      set { this.SetPropertyValue("StartValue", value); }
    }

    public int StepSize
    {
      get { return this.GetPropertyValue("StepSize", 1); }
      set { this.SetPropertyValue("StepSize", value); }
    }

    /// <summary>
    /// With the created defaults this gives "FOR COUNTER=1 TO 10". A step of 1 is left out, while a
    /// StepSize of -2 adds " STEP -2".
    /// </summary>
    public override string ToString()
    {
      var text = new StringBuilder($"FOR {CounterName}={StartValue} TO {EndValue}");
      if (StepSize != 1)
      {
        text.Append($" STEP {StepSize}");
      }
      return text.ToString();
    }

    protected override void OnCreated()
    {
      this.CreateProperty("CounterName", "COUNTER");
      this.CreateProperty("StartValue", "1");
      this.CreateProperty("EndValue", "10");
      this.CreateProperty("StepSize", 1);
      this.CreateComment();
      this.CreateComment("EndForComment");
      IsLoop = true;
      Name = Properties.Resources.For;
      base.OnCreated();
    }

    private static void OnCreateClick(ForStatement statement,
      AdaptablePropertyDescriptor createButtonProperty,
      IPropertyDescriptor counterNameProperty)
    {
      CreateVariableDeclarationStatementCommand.CreateDeclaration(statement.Routine,
        (string) counterNameProperty.Value);
      UpdateCreateVisibility(statement, createButtonProperty, counterNameProperty);
    }

    private static void UpdateCreateVisibility(ForStatement statement,
      AdaptablePropertyDescriptor createButtonProperty,
      IPropertyDescriptor counterNameProperty)
    {
      // Searches the statements that GetAllStatements returns for the routine for a
      // VariableDeclarationStatement matching the counter name. The match ignores case under
      // invariant culture, so a counter "counter" matches a declaration "COUNTER" and the button
      // is hidden.
      var exists = ProgrammingCore.Statements.StatementWalker
        .GetAllStatements(statement.Routine)
        .OfType<VariableDeclarationStatement>()
        .Any(d => d.VariableName.Equals((string) counterNameProperty.Value, System.StringComparison.InvariantCultureIgnoreCase));

      createButtonProperty.SetVisibility(!exists);
    }
  }
}
