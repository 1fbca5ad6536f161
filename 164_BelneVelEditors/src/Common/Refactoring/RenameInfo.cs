/*
 * Holds a chosen new name and whether its changes are applied silently.
 */
namespace BelneVel.Editors.Common.Refactoring
{
    public class RenameInfo
    {
        #region Properties

        public string Name { get; set; }

        public bool Silent { get; set; }

        #endregion
    }
}
