/*
 * Event data naming a scope once it has been generated; the name is required, and null throws
 * ArgumentNullException.
 */
using BelneVel.Krl2.Annotations;
using System;

namespace Landalia.TechnologyCore.CodeGenerators
{
    public class ScopeGeneratedEventArgs : EventArgs
    {
        public string ScopeName { get; }
        public ScopeGeneratedEventArgs([NotNull] string scopeName)
        {   
            ScopeName = scopeName ?? throw new ArgumentNullException(nameof(scopeName));           
        }
    }
}
