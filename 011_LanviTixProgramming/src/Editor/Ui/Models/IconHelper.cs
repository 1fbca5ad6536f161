/*
 * Maps a managed program and its controller connection state to icon key strings from IconNames.
 * GetProgramIcon picks a local icon from the program type, the synchronization mode, which files
 * exist and whether the program is selected. The two GetOnlineIcon overloads pick controller
 * icons: one from the connection state alone, and one that switches to a per-program controller
 * icon once the state is Connected.
 */
using LanviTix.ProgrammingCore.Online;
using LanviTix.ProgrammingCore.Programs;
using LanviTix.Programming.Icons;

namespace LanviTix.Programming.Editor.Ui.Models
{
    internal static class IconHelper
    {
        public static string GetProgramIcon(IManagedProgram managedProgram)
        {
            // A null program yields an empty key rather than a fallback icon.
            if (managedProgram == null)
            {
                return string.Empty;
            }

            // Submit programs are checked first, so they keep the submit icon whatever their
            // synchronization mode or files.
            if (managedProgram.ProgramType == ProgramType.Submit)
            {
                return managedProgram.IsSelected
                    ? IconNames.SelectedSubmitProgramIcon
                    : IconNames.SubmitProgramIcon;
            }

            // A synchronized program shows the program icon even with only a data file, because
            // this branch comes before the dat-only check.
            if (managedProgram.SynchronizationMode == SynchronizationMode.Synchronized)
            {
                return managedProgram.IsSelected
                    ? IconNames.SelectedProgramProgramIcon
                    : IconNames.ProgramProgramIcon;
            }
            else if (managedProgram.KrlSourceFile == null && managedProgram.KrlDatFile != null)
            {
                // A program with a data file but no source file gets the dat icon, which has no
                // selected variant.
                return IconNames.DatFileProgramIcon;
            }
            else
            {
                // Any other program, for example an unsynchronized one with a source file, gets
                // the source file icon.
                return managedProgram.IsSelected
                    ? IconNames.SelectedSourceFileProgramIcon
                    : IconNames.SourceFileProgramIcon;
            }
        }

        public static string GetOnlineIcon(OnlineState state, IManagedProgram managedProgram)
        {
            // Follows the same order as GetProgramIcon but uses controller icons and ignores
            // synchronization mode.
            string GetIconFromProgram(IManagedProgram program)
            {
                if (program.ProgramType == ProgramType.Submit)
                {
                    return program.IsSelected
                        ? IconNames.ControllerSubmitSelectedProgramIcon
                        : IconNames.ControllerSubmitProgramIcon;
                }
                if (program.KrlSourceFile == null && program.KrlDatFile != null)
                {
                    return IconNames.ControllerDatFileProgramIcon;
                }
                return program.IsSelected
                    ? IconNames.ControllerProgramSelectedProgramIcon
                    : IconNames.ControllerProgramProgramIcon;
            }

            switch (state)
            {
                // NotConnected shows the warning icon here, while the single-argument overload
                // shows the error icon for it.
                case OnlineState.NotConnected:
                case OnlineState.Wait:
                    return IconNames.ControllerWarningIcon;

                case OnlineState.Error:
                    return IconNames.ControllerErrorIcon;

                case OnlineState.Loading:
                    return IconNames.ControllerWaitIcon;

                case OnlineState.Connected:
                    // When connected but no program is active, the wait icon is shown.
                    return managedProgram == null ? IconNames.ControllerWaitIcon : GetIconFromProgram(managedProgram);

                default:
                    return IconNames.ControllerWarningIcon;
            }
        }

        public static string GetOnlineIcon(OnlineState state)
        {
            switch (state)
            {
                // States not listed get the plain controller icon, whereas the other overload
                // falls back to the warning icon.
                default:
                    return IconNames.ControllerIcon;

                case OnlineState.Loading:
                    return IconNames.ControllerWaitIcon;

                case OnlineState.Connected:
                    return IconNames.ControllerConnectedIcon;

                case OnlineState.Wait:
                    return IconNames.ControllerWarningIcon;

                case OnlineState.Error:
                    return IconNames.ControllerErrorIcon;

                case OnlineState.NotConnected:
                    return IconNames.ControllerErrorIcon;
            }
        }
    }
}
