namespace BelneVel.CoreUtil.Diagnostics
{
    /// <summary>
    /// Named by alias directives (<c>using Expr = ...Expect;</c>) whose files call none of its members.
    /// </summary>
    public static class Expect
    {
    }
}
