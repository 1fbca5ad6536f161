/*
 * Event data naming a scope about to be generated; the name is required, and null throws
 * ArgumentNullException.
 */
using BelneVel.Krl2.Annotations;
using System;

namespace Landalia.TechnologyCore.CodeGenerators
{
    public class ScopeGeneratingEventArgs : EventArgs
    {        
        public string ScopeName { get; }
        public ScopeGeneratingEventArgs([NotNull] string scopeName)
        {
            ScopeName = scopeName ?? throw new ArgumentNullException(nameof(scopeName));
        }
    }
}
