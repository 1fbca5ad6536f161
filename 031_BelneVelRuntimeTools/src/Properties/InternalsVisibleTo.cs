using System.Runtime.CompilerServices;

// The test project runs the FDT DOM generator's schema conversion.
[assembly: InternalsVisibleTo("Online.Tests")]
