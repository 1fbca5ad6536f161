namespace Landalia.TechnologyCore
{
    using BelneVel.Krl2.Annotations;

    /// <summary>
    /// <para> Represents a default parameter. Use <see cref="ICommandParameter"/> to create a custom parameter.</para>
    /// </summary>
    /// <seealso cref="CommandParameterBase"/>
    [System.Diagnostics.DebuggerDisplay("{Name}={Value}")]
    public class CommandParameter : CommandParameterBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CommandParameter"/> class.
        /// </summary>
        /// <param name="name">
        /// The name of the parameters.
        /// <para> This is the name to access the parameter e.g, via the <c>ParameterContainerExtensions.GetParameter</c> method. </para>
        /// </param>
        /// <param name="type">
        /// The type of the parameter. After a <see cref="CommandParameterBase.Value"/> has been set, a cast to this type will be performed.
        /// </param>
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="name"/> is <see langword="null"/>.-or-<paramref name="type"/> is
        /// <see langword="null"/>.
        /// </exception>
        public CommandParameter([NotNull] string name, [NotNull] System.Type type)
        : base(name, type) { }
    }
}
