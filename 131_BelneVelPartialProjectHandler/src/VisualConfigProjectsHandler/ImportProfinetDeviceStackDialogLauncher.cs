/*
 * Decides whether a PROFINET device stack should be imported, and gives the answer as a message
 * box result. The mode fixed at construction chooses one of three paths. It either asks the user
 * with a Yes/No question box titled with the application's product name, or returns No or Yes
 * without showing anything.
 */
using System;
using System.Windows;
using BelneVel.PartialProjectHandler.Contracts;
using BelneVel.PartialProjectHandler.Properties;

namespace BelneVel.PartialProjectHandler.VisualConfigProjectsHandler
{
    public class ImportProfinetDeviceStackDialogLauncher : IImportProfinetDeviceStackDialogLauncher
    {
        private readonly ProfinetDeviceStackImportMode importMode;

        /// <summary>
        /// The parameterless constructor defaults to asking the user.
        /// </summary>
        public ImportProfinetDeviceStackDialogLauncher() : this(ProfinetDeviceStackImportMode.UserQuery)
        {
        }

        public ImportProfinetDeviceStackDialogLauncher(ProfinetDeviceStackImportMode importMode)
        {
            this.importMode = importMode;
        }

        public MessageBoxResult ShowDialog()
        {
            switch (importMode)
            {
                case ProfinetDeviceStackImportMode.UserQuery:
                    return MessageBox.Show(Resources.AskUserToImportProfinetDeviceStack,
                        System.Windows.Forms.Application.ProductName,
                        MessageBoxButton.YesNo,
                        MessageBoxImage.Question);

                case ProfinetDeviceStackImportMode.NoImport:
                    return MessageBoxResult.No;

                case ProfinetDeviceStackImportMode.AutomaticImport:
                    return MessageBoxResult.Yes;

                default:
                    // Any mode value other than the three handled members throws.
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
