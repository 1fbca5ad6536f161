/*
 * Pairs an index with a name through two get-only properties.
 */
namespace BelneVel.KrlController.Core
{
    public class ToolBaseData
    {
        #region Public Properties

        public int Index { get; }

        public string Name { get; }

        #endregion
    }
}
