using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using Syritia.Tci.FdtConnector;

[assembly: CLSCompliant(true)]

[assembly: AssemblyVersion("2.5.10286.0")]
[assembly: AssemblyInformationalVersion("9.03.0.0.17072.12360")]
[assembly: AssemblyFileVersion("9.03.0.0.17072.12360")]

[assembly: AssemblyCompany("Example Fieldbus Association")]
[assembly: AssemblyProduct("Syritia.Tci.FdtConnector.Implementation")]
[assembly: AssemblyCopyright("Copyright © 2004 - 2014 Example Fieldbus Association")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]

[assembly: InternalsVisibleTo("Syritia.Tci.FdtConnector.ImplementationUnitTest")]
