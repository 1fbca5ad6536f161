namespace BelneVel.CoreUtil.Generics
{
    /// <summary>
    /// Named by an alias directive whose file calls none of its members.
    /// </summary>
    public static class StringHelper
    {
    }
}
