namespace BelneVel.Common.Technology.TechHandler2
{
    using System;

    public partial class VariableProvider
    {
        /// <summary>
        /// Whether the variable is declared in the module (or data list) at the path.
        /// </summary>
        /// <param name="path">The path of the module.</param>
        /// <param name="name">The variable name.</param>
        public virtual bool IsVariableDeclared(string path, string name)
        {
            if (!this.IsVariableDeclared(name))
            {
                return false;
            }

            string declaredIn = this.GetPathOfVariable(name);
            return string.IsNullOrEmpty(path) || string.IsNullOrEmpty(declaredIn)
                || string.Equals(System.IO.Path.ChangeExtension(declaredIn, null), System.IO.Path.ChangeExtension(path, null), StringComparison.OrdinalIgnoreCase);
        }
    }
}
