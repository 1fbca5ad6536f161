namespace BelneVel.Krl
{
    /// <summary>
    /// In programs can be 'ExpressionFactor' used:
    /// ProgDecl ::= [ ...] (DATA | DECL | DECLARATIONS) [ < ExpressionFactor >] < Name > < Comment > EOSK
    /// InitBlock ::= [...] DECL < ExpressionFactor > < Name > < Comment > EOLK
    /// </summary>
    public abstract class ExpressionFactor : KrlElement
    {
    }
}
