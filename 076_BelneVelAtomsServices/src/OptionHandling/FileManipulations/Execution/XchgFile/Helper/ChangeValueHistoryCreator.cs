/*
 * Runs a change-value action against a scratch copy of a target file and reports what it produced.
 * GetChangeValueExecutionResults writes the action content and the target content to fixed file
 * names inside executionDirectory, and removes any earlier undo file. It then hands the action to
 * the injected executor, passing a "/u:" parameter that names the undo file. Afterwards it reads
 * back the undo file, if one exists, and the rewritten target file as line lists. Every call
 * reuses the same file names in the same directory, so two calls on one directory work on the same
 * files.
 */
using BelneVel.AtomsServices.Interfaces.FileManipulation;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Contracts;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Interfaces;
using System.IO;
using System.Linq;

namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgFile.Helper
{
    public class ChangeValueHistoryCreator : IChangeValueHistoryCreator
    {
        public ChangeValueHistoryCreator(IXchgExecutor<FileManipulationAction> xchgFileExecutor, string executionDirectory)
        {
            this.xchgFileExecutor = xchgFileExecutor;
            this.executionDirectory = executionDirectory;
        }

        public ChangeValueExecutionResults GetChangeValueExecutionResults(string actionFileContent, string targetFileContent, bool useIniManipulationMode = false)
        {
            FileManipulationAction action = new FileManipulationAction(new FileManipulation());
            // The undo file path goes to the executor as an AdditionalParameter with a "/u:"
            // prefix. The same path is deleted before the run and read back after it.
            action.Parameters.Add(new FileManipulationParameter("AdditionalParameter", string.Concat("/u:", Path.Combine(executionDirectory, "UndoFile"))));
            action.Content = actionFileContent;
            action.FileManipulation.TargetFile = "Target";
            action.Name = "MyTempAction";

            // The action content is written under the action's name ("MyTempAction") next to the
            // target file, in the directory that is handed to the executor.
            File.WriteAllText(Path.Combine(executionDirectory, action.Name), actionFileContent);

            string targetFilePath = Path.Combine(executionDirectory, action.FileManipulation.TargetFile);

            File.WriteAllText(targetFilePath, targetFileContent);
            // Removing an undo file left by an earlier call means the File.Exists check below only
            // sees a file created by this run. File.Delete raises no error when the file is
            // absent.
            File.Delete(Path.Combine(executionDirectory, "UndoFile"));

            string logFilePath = Path.Combine(executionDirectory, "XchgFile_GetUndoInstallation.log");
            
            // The flag only selects between the INI and XML command-line modes of the executor.
            // The files and parameters are the same for both.
            XchgExecution executionMode = useIniManipulationMode ? XchgExecution.XchgFileCmdLnIni : XchgExecution.XchgFileCmdLnXml;
            xchgFileExecutor.Execute(executionDirectory, action, logFilePath, targetFilePath, executionMode);

            ChangeValueExecutionResults executionResults = new ChangeValueExecutionResults();

            string undoFilePath = Path.Combine(executionDirectory, "UndoFile");
            // When the run leaves no undo file, UndoFileContent keeps the value it had after
            // construction.
            if (File.Exists(undoFilePath))
            {
                executionResults.UndoFileContent = File.ReadAllLines(undoFilePath).ToList();
            }

            // The target file is read back unconditionally. File.ReadAllLines throws if the run
            // removed it.
            executionResults.TargetFileContent = File.ReadAllLines(targetFilePath).ToList();

            return executionResults;
        }

        private readonly IXchgExecutor<FileManipulationAction> xchgFileExecutor;
        private readonly string executionDirectory;
    }
}
