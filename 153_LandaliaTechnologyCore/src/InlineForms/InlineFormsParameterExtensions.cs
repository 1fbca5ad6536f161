using BelneVel.Krl2.Annotations;
using NotNullAttribute = BelneVel.Krl2.Annotations.NotNullAttribute;
using Landalia.TechnologyCore.Properties;

namespace Landalia.TechnologyCore.InlineForms
{
    /// <summary>
    /// Parameter extensions for the inline forms.
    /// </summary>
    public static class InlineFormsParameterExtensions
    {
        /// <summary>
        /// URI to the HOP images.
        /// </summary>
        internal const string HopStartAndTargetImage =
            "pack://application:,,,/Landalia.TechnologyCore;component/Images/HopStartAndTarget.png";

        /// <summary>
        /// HOP Start and Target image identifier.
        /// </summary>
        internal const string HopStartAndTargetImageIdentifier = "HopStartAndTargetImage";

        /// <summary>
        /// URI to the HOP Start image.
        /// </summary>
        internal const string HopStartImage = "pack://application:,,,/Landalia.TechnologyCore;component/Images/HopStart.png";

        /// <summary>
        /// URI to the HOP target image.
        /// </summary>
        internal const string HopTargetImage =
            "pack://application:,,,/Landalia.TechnologyCore;component/Images/HopTarget.png";

        /// <summary>
        /// HOP target image identifier.
        /// </summary>
        internal const string HopTargetImageIdentifier = "HopTargetImage";

        /// <summary>
        /// Adds the hop images to the parameter builder.
        /// </summary>
        /// <typeparam name="T">The type of the parameter builder.</typeparam>
        /// <param name="builder">The parameter builder.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentNullException">builder</exception>
        public static T AddHopImages<T>([NotNull] this T builder) where T : class, IParameterBuilder
        {
            // Checked explicitly because an extension method can be called on a null receiver.
            if (builder == null)
                throw new System.ArgumentNullException(nameof(builder));

            // The combined start and target image is visible by default, while the target-only
            // image below starts hidden; neither is persisted.
            builder.CreateImageParameter(HopStartAndTargetImageIdentifier)
                .WithDisplayName(string.Empty)
                .WithGroup(Resources.HopStartGroupName)
                .WithValue(HopStartAndTargetImage)
                .IsPersistent(false)
                .WithVisibility(true)
                .Done();


            builder.CreateImageParameter(HopTargetImageIdentifier)
                .WithDisplayName(string.Empty)
                .WithGroup(Resources.HopTargetGroupName)
                .WithValue(HopTargetImage)
                .IsPersistent(false)
                .WithVisibility(false)
                .Done();

            return builder;
        }
    }
}
