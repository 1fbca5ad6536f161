using System.Runtime.CompilerServices;

// The WorkVisual integration (117) registers the extension assemblies of option packages through
// LanviTixApplication.RegisterAssembly (KopSimExtensionsFinder).
[assembly: InternalsVisibleTo("LanviTix.WoVIntegration")]
