using System.Runtime.CompilerServices;

// The test project runs the out-of-sync logic of the controller files.
[assembly: InternalsVisibleTo("Online.Tests")]
