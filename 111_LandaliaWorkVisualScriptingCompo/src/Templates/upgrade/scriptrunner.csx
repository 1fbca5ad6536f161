// The assemblies of the WorkVisual script runner and of its installed scripting extensions.
// wvsr Update points these references at the installed runner, wvsr Add adds an extension.
#r "$(wvsr.directory)/Landalia.Logging.dll"
#r "$(wvsr.directory)/Landalia.WorkVisual.Scripting.dll"
$(wvsr.references)
using Landalia.Logging;
using Landalia.WorkVisual.Scripting;
$(wvsr.usings)
