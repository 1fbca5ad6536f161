/*
 * Event data carrying the code generation scope the event refers to, fixed at construction.
 */
using System;

namespace Landalia.TechnologyCore.CodeGenerators
{
    public class ScopeEventArgs : EventArgs
    {
        private readonly CodeGenerationScope scope;

        public ScopeEventArgs(CodeGenerationScope scope)
        {   
            this.scope = scope;
        }

        public CodeGenerationScope Scope => scope;
    }
}
