namespace LanviTix.ProgrammingCore.Statements.Grouping;

/// <summary>
/// Various types of statement grouping.
/// </summary>
public enum StatementGroupType
{
    /// <summary>
    /// Flat lists statements at one level; Tree nests them under group nodes.
    /// </summary>
    Flat,
    Tree,
    MotionStatements,
    None = Flat,
    Simple = 2,
    Group = 3,
    Subgroup = 4,
    Complex = 5,
    Branch = 6,
}
