/*
 * Immutable holder that passes the program selected in the editor to tree extenders; the
 * constructor accepts null without checking.
 */
using LanviTix.ProgrammingCore.Programs;
using LanviTix.ProgrammingCore.Tree;

namespace LanviTix.Programming.Editor.Ui
{
    internal class TreeExtenderContext : ITreeExtenderContext
    {
        public TreeExtenderContext(IManagedProgram selectedProgram)
        {
            SelectedProgram = selectedProgram;
        }

        public IManagedProgram SelectedProgram { get; }
    }
}
