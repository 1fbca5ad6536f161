using System.Runtime.CompilerServices;

// The add-on tests read the data handed to the welcome page (its container is internal).
[assembly: InternalsVisibleTo("AddOns3D.Tests")]
