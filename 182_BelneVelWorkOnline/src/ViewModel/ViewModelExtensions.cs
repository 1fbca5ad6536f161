namespace BelneVel.WorkOnline.ViewModel
{
    using BelneVel.Debugging;

    using BelneVel.WorkOnline.Contracts;
    using BelneVel.WorkOnline.Modifications;
    using BelneVel.WorkOnline.Properties;

    /// <summary>
    /// Provides utility methods related to the view models.
    /// </summary>
    public static class ViewModelExtensions
    {
        /// <summary>
        /// Gets the human readable description for the interpreter.
        /// </summary>
        /// <param name="interpreter">Interpreter to describe.</param>
        /// <returns>A human readable interpreter description.</returns>
        public static string GetInterpreterDescription(this IInterpreter interpreter)
        {
            // A null interpreter yields an empty description rather than an exception, so callers
            // can format it directly.
            if (interpreter == null)
            {
                return string.Empty;
            }

            if (interpreter.Type == InterpreterType.Robot)
            {
                return Resources.RobotInterpreter;
            }

            if (interpreter.Type == InterpreterType.Submit)
            {
                return Resources.SubmitInterpreter;
            }

            // Types past Robot and Submit are numbered from their enum value minus two, so a type
            // value of 3 is described as extension 1.
            return string.Format(Resources.SubmitExtNInterpreter, (int)interpreter.Type - 2);
        }

        /// <summary>
        /// Gets the human readable description for a selected interpreter.
        /// </summary>
        /// <param name="interpreter">The selected interpreter.</param>
        /// <returns>A human readable description for the state of the selected interpreter.</returns>
        public static string GetSelectedModuleDescription(this IInterpreter interpreter)
        {
            // The description is taken before the null check because it already handles null and
            // returns an empty string.
            var interpreterDescription = GetInterpreterDescription(interpreter);

            // When no interpreter is selected, assume it is running.
            if (interpreter == null)
            {
                return string.Format(Resources.DebugStateModuleSelectedRunning, interpreterDescription);
            }

            // Any state other than stopped, reset or ended is reported as running.
            switch (interpreter.State)
            {
                case InterpreterState.Stopped:
                    return string.Format(Resources.DebugStateModuleSelectedStop, interpreterDescription);

                case InterpreterState.Reset:
                    return string.Format(Resources.DebugStateModuleSelectedReset, interpreterDescription);

                case InterpreterState.ProgramEnded:
                    return string.Format(Resources.DebugStateModuleSelectedEnd, interpreterDescription);

                default:
                    return string.Format(Resources.DebugStateModuleSelectedRunning, interpreterDescription);
            }
        }

        /// <summary>
        /// Gets the human readable description for a file modification.
        /// This is used as the tooltip when a file node is selected, and to determine whether the file should
        /// be visible when the selection filter is applied.
        /// </summary>
        /// <param name="modification">The modification for which to get an human readable description.</param>
        /// <returns>A human readable description of the modification.</returns>
        public static string GetModificationDescription(this FileModification modification)
        {
            // Order matters: a change combined with a move or rename must be matched here before
            // the plain move and rename checks below.
            if (modification.Type.Contains(ModificationType.Changed))
            {
                // An invalid current checksum means the content can't be compared, so the file is
                // described as unknown rather than changed.
                if (modification.IsCurrentChecksumInvalid)
                {
                    // Moved is tested before renamed, so a file that is both is described by its
                    // original path only.
                    if (modification.Type.Contains(ModificationType.Moved))
                    {
                        return string.Format(Resources.FileUnknownAndMovedToolTip, modification.CurrentName, modification.OriginalPath);
                    }

                    if (modification.Type.Contains(ModificationType.Renamed))
                    {
                        return string.Format(Resources.FileUnknownAndRenamedToolTip, modification.CurrentName, modification.OriginalName);
                    }

                    return string.Format(Resources.FileUnknownToolTip, modification.CurrentName);
                }

                if (modification.Type.Contains(ModificationType.Moved))
                {
                    return string.Format(Resources.FileChangedAndMovedToolTip, modification.CurrentName, modification.OriginalPath);
                }

                if (modification.Type.Contains(ModificationType.Renamed))
                {
                    return string.Format(Resources.FileChangedAndRenamedToolTip, modification.CurrentName, modification.OriginalName);
                }

                return string.Format(Resources.FileChangedToolTip, modification.CurrentName);
            }

            // Added takes precedence over rename, move and delete for files without content
            // changes.
            if (modification.Type.Contains(ModificationType.Added))
            {
                return string.Format(Resources.FileAddedToolTip, modification.CurrentName);
            }

            if (modification.Type.Contains(ModificationType.Renamed))
            {
                return string.Format(Resources.FileRenamedToolTip, modification.CurrentName, modification.OriginalName);
            }

            if (modification.Type.Contains(ModificationType.Moved))
            {
                return string.Format(Resources.FileMovedToolTip, modification.CurrentName, modification.OriginalPath);
            }

            if (modification.Type.Contains(ModificationType.Deleted))
            {
                return string.Format(Resources.FileDeletedToolTip, modification.CurrentName);
            }

            // Anything that matches none of the types is described as unchanged.
            return string.Format(Resources.FileUnchangedToolTip, modification.CurrentName);
        }

        /// <summary>
        /// Gets the human readable description for a directory modification.
        /// This is used as the tooltip when a directory node is selected, and to determine whether the directory should
        /// be visible when the selection filter is applied.
        /// </summary>
        /// <param name="modification">The modification for which to get an human readable description.</param>
        /// <returns>A human readable description of the modification.</returns>
        public static string GetModificationDescription(this DirectoryModification modification)
        {
            // Directories carry no content change, so only added, renamed and moved are
            // distinguished, in that order.
            if (modification.Type.Contains(ModificationType.Added))
            {
                return Resources.DirectoryAddedToolTip;
            }

            if (modification.Type.Contains(ModificationType.Renamed))
            {
                return string.Format(Resources.DirectoryRenamedToolTip, modification.OriginalName);
            }

            if (modification.Type.Contains(ModificationType.Moved))
            {
                return string.Format(Resources.DirectoryMovedToolTip, modification.OriginalPath);
            }

            // The file tooltip text is reused for unchanged directories.
            return string.Format(Resources.FileUnchangedToolTip, modification.CurrentName);
        }
    }
}
