/*
 * Immutable name-and-version pair describing an option package; both values are required and fixed
 * at construction, and a null for either throws ArgumentNullException.
 */
using System;
using JetBrains.Annotations;
using Landalia.WorkVisual.Scripting;

namespace Landalia.WorkVisual.ScriptingComponent.ScriptingObjects
{
    public class ScriptingOptionPackage : IScriptingOptionPackage
    {
        public ScriptingOptionPackage([NotNull] string name, [NotNull] Version version)
        {
            if (name == null)
            {
                throw new ArgumentNullException(nameof(name));
            }

            if (version == null)
            {
                throw new ArgumentNullException(nameof(version));
            }

            Name = name;
            Version = version;
        }

        public string Name { get; }

        public Version Version { get; }
    }
}
