/*
 * A renaming dialog exposing only a Close method.
 */
using System.Windows.Controls;

namespace BelneVel.Editors.Krl.Refactoring
{
    public interface IRenamingDialog
    {
        void Close();
    }
}
