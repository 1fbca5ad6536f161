// Stand-in for the GoXam diagram library (a commercial WPF control library, not served): only the members this code calls.
namespace Northwoods.GoXam
{
    /// <summary>The diagram control; here only the licence key that the application sets at start.</summary>
    public class Diagram
    {
        public static string LicenseKey { get; set; }
    }
}
