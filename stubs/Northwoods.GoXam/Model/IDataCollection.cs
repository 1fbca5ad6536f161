// Stand-in for the GoXam diagram library (a commercial WPF control library, not served): only the members this code calls.
using System.Collections.Generic;

namespace Northwoods.GoXam.Model
{
    /// <summary>Node and link data copied or pasted together.</summary>
    public interface IDataCollection
    {
        IEnumerable<object> Nodes { get; }
    }
}
