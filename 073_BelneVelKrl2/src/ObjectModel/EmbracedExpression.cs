using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Parsing;

namespace BelneVel.Krl2.ObjectModel
{
  /// <summary>
  ///   An expression that can contain optional brackets around the expression
  ///   Use this expression when there is a need to combine multiple expressions or when a precedence update is needed.
  /// </summary>
  internal sealed class EmbracedExpression : Expression, IKrlExpressionWithBrackets
  {
    /// <inheritdoc />
    public override object Clone()
    {
      var result = new EmbracedExpression { Line = Line, Column = Column, ParsedToLine = ParsedToLine, EndColumn = EndColumn };

      result.LeftBracket = CloneProperty(result, x => x.LeftBracket);
      result.LeftOperand = CloneProperty(result, x => x.LeftOperand);
      result.Operator = CloneProperty(result, x => x.Operator);
      result.RightOperand = CloneProperty(result, x => x.RightOperand);
      result.RightBracket = CloneProperty(result, x => x.RightBracket);

      return result;
    }

    /// <inheritdoc />
    public override string ToKrl(IFormatterContext context)
    {
      // Brackets are written only if both are present. If only one remains, the expression is
      // written without either.
      if (LeftBracket != null && RightBracket != null)
      {
        return "(" + base.ToKrl(context) + ")";
      }

      return base.ToKrl(context);
    }

    /// <inheritdoc />
    public override IKrlModule Module
    {
      // If LeftBracket is null, this reads RightBracket, which then has to be present. The setter
      // ignores any value given.
      get { return LeftBracket?.Module ?? RightBracket.Module; }
      internal set { }
    }

    /// <inheritdoc />
    public override int Column
    {
      // Column and EndColumn take their values from the brackets when they are present, so the
      // span covers the parentheses.
      get { return LeftBracket != null ? LeftBracket.Column : base.Column; }
    }

    /// <inheritdoc />
    public override int EndColumn
    {
      get { return RightBracket != null ? RightBracket.EndColumn : base.EndColumn; }
    }

    /// <inheritdoc />
    IKrlBracket IKrlExpressionWithBrackets.LeftBracket
    {
      get { return LeftBracket; }
    }

    /// <inheritdoc />
    IKrlBracket IKrlExpressionWithBrackets.RightBracket
    {
      get { return RightBracket; }
    }

    internal Bracket LeftBracket { get; set; }

    internal Bracket RightBracket { get; set; }

    /// <summary>
    /// Removes the left and right brackets
    /// </summary>
    internal void RemoveBrackets()
    {
      LeftBracket = null;
      RightBracket = null;
    }
  }
}
