using System.Reflection;

[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("2023.1.0.0")]
[assembly: AssemblyInformationalVersion("$WCREV$")]
[assembly: AssemblyProduct("$GIT_APPLICATION_NAME$")]
[assembly: AssemblyTitle("$(TargetFileName)")]
[assembly: AssemblyDescription("")]
[assembly: AssemblyCopyright("Copyright © 2019 BelneVel GmbH")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]
