namespace BelneVel.CoreUtil.DependencyInjection
{
    using BelneVel.CoreUtil.DependencyInjection.Strategies;

    /// <summary>
    /// Options of the <see cref="Container"/>.
    /// </summary>
    public class ContainerOptions
    {
        /// <summary>Gets or sets the strategy choosing the properties <see cref="Container.BuildUp"/> sets; null sets the public ones marked with <see cref="DependencyAttribute"/>.</summary>
        public PropertySelectionStrategy PropertySelectionStrategy { get; set; }
    }
}
