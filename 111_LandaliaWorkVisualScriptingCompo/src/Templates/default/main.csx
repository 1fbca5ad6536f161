#load "$(wvsr.scriptreference)"

// Run this script with the WorkVisual script runner: wvsr ExecuteScript ScriptPath=$(primaryfile.name)
// The globals are Solution (open or create a project with Solution.Open / Solution.Create), ScriptRunner and Logger.
// The value the script returns is the exit code of wvsr.

Logger.Info("Running $(primaryfile.name)");

return 0;
