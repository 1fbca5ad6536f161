using System.Runtime.CompilerServices;

// The fieldbus merge tests build the merge tree (root and bus merge nodes are internal) from two test projects.
[assembly: InternalsVisibleTo("Dtms.Tests")]
