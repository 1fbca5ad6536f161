namespace BelneVel.Krl2.Annotations {
    using System;

    /// <summary>
    ///   Indicates that the marked method unconditionally terminates control flow execution when evaluated to <c>true</c>.
    /// </summary>
    /// <remarks>
    ///   <para>
    ///     An assertion method is a method where a single <see langword="bool" /> parameter is passed and based on the
    ///     check done inside the method code execution may continue normally or <see langword="throw" /> an exception or
    ///     call noreturn method.
    ///   </para>
    ///   <para>The attribute can be applied to methods with <c>void</c> return type only.</para>
    /// </remarks>
    /// <example>
    ///   If you annotate the <c>AssertTrue</c> method with this attribute, after call to this method you can assume that the
    ///   parameter expression is <c>true</c>:<br />
    ///   <code>
    /// [AssertionMethod] void AssertTrue(bool condition) {
    ///   if (!condition) throw new Exception();
    /// }
    /// </code>
    /// </example>
    [AttributeUsage(AttributeTargets.Method), System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public sealed class AssertionMethodAttribute : Attribute {
    }
}
