using System.Runtime.CompilerServices;

// The partial project handler tests run the conflict search of a moved group (its handler's search is internal).
[assembly: InternalsVisibleTo("PartialProjectHandler.Tests")]
