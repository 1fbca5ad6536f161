/*
 * Lists the operations an executor offers, one per command. Each takes that command's parsed
 * argument object and returns an int. ShowTemplates is the only one without parameters. Commands
 * such as Info and InstallKop reach these through a lambda passed to the application core's Run.
 */
namespace WorkVisual.ScriptRunner
{
    public interface IScriptExecutor
    {
        int AddExtensions( WorkVisual.ScriptRunner.Commands.Add.AddArguments arguments );
        int ExecuteScript( WorkVisual.ScriptRunner.Commands.ExecuteScript.ExecuteScriptArguments arguments );
        int GenerateDocumentation( WorkVisual.ScriptRunner.Commands.Docu.DocuArguments arguments );
        int InitScriptDirectory( WorkVisual.ScriptRunner.Commands.Init.InitArguments arguments );
        int PrintInfo( WorkVisual.ScriptRunner.Commands.Info.InfoArguments arguments );
        int ShowTemplates();
        int StartInteractive( WorkVisual.ScriptRunner.Commands.Interactive.InteractiveArguments arguments );
        int UpdateExtensions( WorkVisual.ScriptRunner.Commands.Update.UpdateArguments arguments );
        int InstallKops( WorkVisual.ScriptRunner.Commands.KopManager.InstallKopArguments arguments );
    }
}
