using System;
using JetBrains.Annotations;

namespace BelneVel.DeploymentPackage.OptionPackage
{
    /// <summary>
    /// The name that identifies an option package. Names compare without regard to case, like the
    /// package files that carry them.
    /// </summary>
    public sealed class LandaliaOptionPackageName : IEquatable<LandaliaOptionPackageName>
    {
        private readonly string name;

        public LandaliaOptionPackageName([NotNull] string name)
        {
            this.name = name ?? throw new ArgumentNullException(nameof(name));
        }

        public static implicit operator string(LandaliaOptionPackageName packageName) => packageName?.name;

        public bool Equals(LandaliaOptionPackageName other) =>
            other != null && string.Equals(name, other.name, StringComparison.OrdinalIgnoreCase);

        public override bool Equals(object obj) => Equals(obj as LandaliaOptionPackageName);

        public override int GetHashCode() => StringComparer.OrdinalIgnoreCase.GetHashCode(name);

        public override string ToString() => name;
    }
}
