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
    Simple = 3,
    Group = 4,
    Subgroup = 5,
    Complex = 6,
    Branch = 7,
}
