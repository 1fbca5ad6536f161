using System.Runtime.CompilerServices;

// The DTMs cannot be created under Mono (the CTK's topology handler takes the WPF application's dispatcher):
// the tests follow the ESI reading and checking through the model and the CTK classes.
[assembly: InternalsVisibleTo("Dtms.Tests")]
