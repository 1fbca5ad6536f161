using System.Reflection;
using System.Runtime.CompilerServices;

// Assembly information
[assembly: AssemblyProduct("Inlineforms")]
[assembly: AssemblyCompany("Example Automation Ltd")]
[assembly: AssemblyCulture("")]

[assembly: InternalsVisibleTo("VwBasis.InlineForms.Tests")]
