/*
 * Raises a method, given by category and method name, with parameters. The generic form gathers
 * results of type T, and the other form returns nothing.
 */
using System.Collections.Generic;

namespace BelneVel.Common.Technology.Common.Injection
{
    public interface IInjectionManager
    {
        IEnumerable<T> Raise<T>(string category, string method, InjectionParameters parameters);
        void Raise(string category, string method, InjectionParameters parameters);
    }
}
