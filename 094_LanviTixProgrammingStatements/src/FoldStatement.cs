/*
 * A foldable scope statement whose label is the free text in its Text property. It also acts as a
 * path element tagged FOLD, and StatementWalker finds its parent path.
 */
using System;
using LanviTix.Programming.Statements.PropertyEditor;
using LanviTix.Properties;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Statements;

namespace LanviTix.Programming.Statements
{
  using Icons;

  [PropertyTranslator(typeof(StatementDefaultPropertyTranslator))]
  [PathElement("FOLD")]
  [PythonIdentifier("Fold")]
  public class FoldStatement : LanviTixScopeStatement, ICustomIcon, ILanviTixPathElement
  {
    public string IconName { get { return IconNames.FoldStatementIcon; } }

    public ILanviTixPathStatement ParentPath { get { return StatementWalker.GetParent<ILanviTixPathStatement>((TelveVo.Create3D.IStatement)this);} }
    public PathElementType ElementType { get { return new PathElementType("FOLD"); } }

    public string Text
    {
      get { return this.GetPropertyValue("Text", string.Empty); }
      set { this.SetPropertyValue("Text", value); }
    }

    /// <summary>
    /// Shows the text before the first semicolon, so "Approach;details" gives "Approach". A
    /// semicolon at position 0 is not treated as a cut, so ";x" is shown whole. Blank text shows
    /// "...".
    /// </summary>
    public override string ToString()
    {
        if (string.IsNullOrWhiteSpace(Text))
        {
            return "...";
        }

        var index = Text.IndexOf(";", StringComparison.Ordinal);
        return (index > 0 ? Text.Substring(0, index) : Text) ?? "";
    }

    protected override void OnCreated()
    {
      // Text starts as null, which ToString treats like blank text.
      this.CreateProperty("Text", default(string));

      Name = "FOLD";
      base.OnCreated();
    }
  }
}
