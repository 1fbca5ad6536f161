/*
 * Models a constant-velocity statement as a set of stored, named properties, offers them to a
 * property editor and renders them as one line of program text. OnCreated stores the initial
 * values. The typed accessors read and write those values by name, and use their fallback values
 * only when a property is absent. Krl builds the line from the accessors, and ToString returns
 * that same text. The statement also takes part in path structures as a path element tagged
 * CONSTANTVELOCITY.
 */
using System.Collections.Generic;
using LanviTix.Properties;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.Programming.Statements.Properties;
using TelveVo.Create3D;
using ProgrammingCore = LanviTix.ProgrammingCore;
using Properties = LanviTix.Programming.Statements.Properties;

namespace LanviTix.Programming.Statements
{
  using Icons;

  [PathElement("CONSTANTVELOCITY")]
  [PythonIdentifier("ConstantVelocity", "ConstVel")]
  public class ConstantVelocityStatement : LanviTixStatement, ICustomIcon, ILanviTixPathElement, IPropertyProvider
  {
    public string IconName { get { return IconNames.ConstantVelocityStatementIcon; } }
    /// <summary>
    /// Nothing is cached here: each access asks StatementWalker.GetParent for an
    /// ILanviTixPathStatement parent of this statement.
    /// </summary>
    public ILanviTixPathStatement ParentPath { get { return StatementWalker.GetParent<ILanviTixPathStatement>(this);} }
    /// <summary>
    /// Uses the same tag text as the PathElement attribute on the class, and builds a new
    /// PathElementType on every read.
    /// </summary>
    public PathElementType ElementType { get { return new PathElementType("CONSTANTVELOCITY"); } }


    /// <summary>
    /// This is a lazy iterator, so the descriptors are built again each time the result is
    /// enumerated. They come in this order: start/end type, reference point, shift expression,
    /// comment.
    /// </summary>
    public IEnumerable<IPropertyDescriptor> GetProperties()
    {
      // Offers exactly two choices for the boolean: true is shown as the start option and false as
      // the end option. Krl turns them into START and END.
      yield return new SimPropertyDescriptor(GetProperty("IsConstantVelocityStart")).WithDisplayName(Properties.Resources.ConstantVelocityTypeDisplayName)
                                                                     .SetAllowedValues(new[]
                                                                     {
                                                                       new AllowedValue(true, Properties.Resources.ConstantVelocityStart, Properties.Resources.ConstantVelocityStartDescription),
                                                                       new AllowedValue(false, Properties.Resources.ConstantVelocityEnd, Properties.Resources.ConstantVelocityEndDescription)
                                                                     });

      yield return new SimPropertyDescriptor(GetProperty("OnStart")).WithDisplayName(Properties.Resources.PointOfReferenceDisplayName)
                                                     .SetAllowedValues(new[]
                                                     {
                                                       new AllowedValue(true, Properties.Resources.StartingPointDisplayName, Properties.Resources.ConstantVelocityOnStartTrueDescription),
                                                       new AllowedValue(false, Properties.Resources.TargentPointDisplayName, Properties.Resources.ConstantVelocityOnStartFalseDescription)
                                                     });

      // The entered value is cast to string and passed to ValidateExpression for checking.
      yield return new SimPropertyDescriptor(GetProperty("PathExpression")).WithDisplayName(Properties.Resources.ShiftDisplayName)
                                                             .AddValidation(v => this.ValidateExpression((string) v));

      yield return new SimPropertyDescriptor(GetProperty("Comment")).WithDisplayName(Properties.Resources.CommentDisplayName);
    }

    public bool IsConstantVelocityStart
    {
      get { return this.GetPropertyValue("IsConstantVelocityStart", true); }
      set { this.SetPropertyValue("IsConstantVelocityStart", value); }
    }

    public string PathExpression
    {
      get { return this.GetPropertyValue("PathExpression", string.Empty); }
      set
      {
        this.SetPropertyValue("PathExpression", value);
      }
    }

    public bool OnStart
    {
      // False is only the fallback for an absent property. OnCreated stores true, so a new
      // statement renders with ONSTART.
      get { return this.GetPropertyValue("OnStart", false); }
      set { this.SetPropertyValue("OnStart", value); }
    }

    public string Comment
    {
      get { return this.GetPropertyValue("Comment", string.Empty); }
      set { this.SetPropertyValue("Comment", value); }
    }

    /// <summary>
    /// With the values OnCreated stores (true, "0", true) this gives "CONST_VEL START = 0 ONSTART".
    /// With OnStart false the suffix is empty, and the line ends right after the expression.
    /// </summary>
    public string Krl
    {
      get
      {
        var constVel = IsConstantVelocityStart ? "START" : "END";
        // The leading space belongs to the suffix, so no trailing space appears when OnStart is
        // false.
        var onStart = OnStart ? " ONSTART" : string.Empty;

        return $"CONST_VEL {constVel} = {PathExpression}{onStart}";
      }
    }

    public override string ToString() => Krl;

    protected override void OnCreated()
    {
      this.CreateProperty("IsConstantVelocityStart", true);
      // The shift expression starts as the text "0". The getter falls back to an empty string only
      // when the property is absent.
      this.CreateProperty("PathExpression", "0");
      this.CreateProperty("OnStart", true);
      this.CreateComment();
      Name = Properties.Resources.ConstantVelocity;
    }

    /// <summary>
    /// On load, any name other than ConstantVelocity is reset to ConstantVelocity.
    /// </summary>
    protected override void OnLoaded()
    {
      if (Name != Properties.Resources.ConstantVelocity)
      {
        Name = Properties.Resources.ConstantVelocity;
      }
    }
  }
}
