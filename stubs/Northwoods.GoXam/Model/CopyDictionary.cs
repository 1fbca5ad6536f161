// Stand-in for the GoXam diagram library (a commercial WPF control library, not served): only the members this code calls.
using System.Collections.Generic;

namespace Northwoods.GoXam.Model
{
    /// <summary>Original data to copied data during one copy.</summary>
    public class CopyDictionary : Dictionary<object, object>
    {
    }
}
