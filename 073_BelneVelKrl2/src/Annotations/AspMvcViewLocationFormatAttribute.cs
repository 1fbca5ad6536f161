namespace BelneVel.Krl2.Annotations {
    using System;

    /// <summary>
    ///   ASP.NET MVC attribute. Allows setting view format. Path format can be either a absolute; the one that starts with '~'
    ///   or app-relative.<br />
    ///   Possible format syntax items:<br />
    ///   {0} - action name<br />
    ///   {1} - controller name<br />
    ///   {2} - area name
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true), System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public sealed class AspMvcViewLocationFormatAttribute : Attribute {
        /// <summary>
        /// Applied to the assembly, once per format. The string is kept as given, and {0}, {1} and
        /// {2} are left for the consumer to fill.
        /// </summary>
        public AspMvcViewLocationFormatAttribute(string format) {
            Format = format;
        }

        public string Format { get; private set; }
    }
}
