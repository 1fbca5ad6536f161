using System.Runtime.CompilerServices;

// The stopping distance add-on's tree nodes show this assembly's category texts.
[assembly: InternalsVisibleTo("LanviTix.StoppingDistance")]
