/*
 * Picks how the configuration printout is built from the controller version. One base
 * PrintListFactoryStrategy is built from the resources and may be wrapped in one or two version
 * decorators. The result is passed to either a PrintListFactory or a
 * PrintListFactoryWithRestrictedAreas. Only Major and Minor are compared, and the checks run in
 * order, so the first match wins.
 */
namespace BelneVel.SafetyConfig.WorkVisualImpl.Print
{
    using System;

    using BelneVel.Common.ResourceAccess;
    using BelneVel.SafetyConfig.WorkVisualImpl.Print.Model.Factories;
    using BelneVel.SafetyConfig.WorkVisualImpl.Print.Model.Factories.Decorator;
    using BelneVel.SafetyConfig.ViewModel.Interfaces;

    /// <summary>
    /// Defines a print list factory creator.
    /// </summary>
    public static class PrintListFactoryCreator
    {
        /// <summary>
        /// Creates a PrintListFactory with a specific <see cref="IPrintListFactoryStrategy"/>.
        /// </summary>
        /// <param name="version">Defines the version which needs to be considered for printing the configuration.</param>
        /// <param name="resources">Defines the resources.</param>
        /// <param name="context">Defines the context.</param>
        /// <returns>The created <see cref="IPrintListFactory"/>.</returns>
        public static IPrintListFactory CreateVersionSpecificPrintListFactory(Version version, IIndexedResourceAccessor resources, ISafetyConfigBaseVM context)
        {
            // All three arguments are required, and each null is rejected before any strategy is
            // built.
            if (version == null)
            {
                throw new ArgumentNullException(nameof(version));
            }

            if (resources == null)
            {
                throw new ArgumentNullException(nameof(resources));
            }

            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            var printListFactoryStrategy = new PrintListFactoryStrategy(resources);

            // 8.2 is the only version that uses the 82 decorator, and only that decorator also
            // receives the context.
            if (version.Major == 8 && version.Minor == 2)
            {
                var decoratedPrintListFactoryStrategy82 = new PrintListFactoryStrategy82(printListFactoryStrategy, context, resources);

                return new PrintListFactory(context, decoratedPrintListFactoryStrategy82);
            }

            // 8.3 prints with the undecorated base strategy and the plain PrintListFactory.
            if (version.Major == 8 && version.Minor == 3)
            {
                return new PrintListFactory(context, printListFactoryStrategy);
            }

            // Reached by 8.0, 8.1, 8.4 and 8.5, because 8.2 and 8.3 have already returned. These
            // versions use the restricted-areas factory with the 85 decorator.
            if (version.Major == 8 && version.Minor < 6)
            {
                var decoratedPrintListFactoryStrategy85 = new PrintListFactoryStrategy85(printListFactoryStrategy, resources);

                return new PrintListFactoryWithRestrictedAreas(context, decoratedPrintListFactoryStrategy85);
            }
            else
            {
                // Every other version lands here and stacks the 86 decorator over the 85
                // decorator. That covers 8.6 or 8.7, and also any major other than 8, such as 9.0
                // or 7.5.
                var decoratedPrintListFactoryStrategy85 = new PrintListFactoryStrategy85(printListFactoryStrategy, resources);
                var decoratedPrintListFactoryStrategy86 = new PrintListFactoryStrategy86(decoratedPrintListFactoryStrategy85, resources);

                return new PrintListFactoryWithRestrictedAreas(context, decoratedPrintListFactoryStrategy86);
            }
        }
    }
}
