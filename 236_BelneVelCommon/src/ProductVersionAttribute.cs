using System;

namespace BelneVel.Common
{
    /// <summary>
    /// The product version (e.g. "1.2") of the product an assembly belongs to, beside its assembly version.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false)]
    public sealed class ProductVersionAttribute : Attribute
    {
        public ProductVersionAttribute(string version)
        {
            this.Version = version;
        }

        public string Version { get; }
    }
}
