/*
 * Ties an identifier to its declaration context. ContextIdWithReferences adds the references found
 * for that identifier and copies every field from an existing ContextId.
 */
using System.Collections.Generic;
using BelneVel.Krl;

namespace BelneVel.Krl.Contexts
{
    public class ContextIdWithReferences : ContextId
    {
        public ContextIdWithReferences(ContextId contextId, List<IdReference> references)
        {
            FromFunction = contextId.FromFunction;
            FunctionName = contextId.FunctionName;
            Declaration = contextId.Declaration;
            ModulePath = contextId.ModulePath;
            Id = contextId.Id;
            References = references;
        }
        public List<IdReference> References { get; set; }
    }

    public class ContextId : ContextDeclaration
    {
        public ContextId()
        {
        }
        public bool IsSignal { get { return Declaration is Signal; } }
        public Id Id { get; set; }
        public override string ToString()
        {
            return string.Format("{0}(line: {1}, column: {2}) {{{3}}}", this.Id.Name,
                this.Declaration.ParsedFromLine, this.Declaration.ParsedFromColumn, base.ToString());
        }
    }
}
