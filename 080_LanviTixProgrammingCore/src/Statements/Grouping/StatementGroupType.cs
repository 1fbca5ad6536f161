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
}
