namespace BelneVel.Common.Technology.Commands
{
    /// <summary>
    /// A KRL data declaration a generated command needs in the data list.
    /// </summary>
    public class Variable : IVariable
    {
        /// <summary>"DECL [GLOBAL ]TYPE NAME=VALUE".</summary>
        public string Code => $"DECL {(IsGlobal ? "GLOBAL " : string.Empty)}{TypeName} {Name}={Value?.Trim()}";

        public bool IsGlobal { get; set; }

        public string Name { get; set; }

        public string TypeName { get; set; }

        public string Value { get; set; }
    }
}
