using System;
using System.Diagnostics;

namespace Syritia.Components.Internal
{
    /// <summary>
    /// Suppresses a finding of the code analysis rules; kept only for the analysis.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    [Conditional("CODE_ANALYSIS")]
    public sealed class SyritiaSuppressMessageAttribute : Attribute
    {
        public SyritiaSuppressMessageAttribute(string category, string checkId)
        {
            this.Category = category;
            this.CheckId = checkId;
        }

        public string Category { get; }

        public string CheckId { get; }
    }
}
