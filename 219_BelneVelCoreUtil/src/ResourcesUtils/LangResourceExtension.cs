[assembly: System.Windows.Markup.XmlnsDefinition("https://schemas.example/diff/lang", "BelneVel.CoreUtil.ResourcesUtils")]

namespace BelneVel.CoreUtil.ResourcesUtils
{
    using System;
    using System.Resources;
    using System.Windows.Markup;
    using System.Xaml;

    /// <summary>
    /// Markup extension giving the localized string of a key from the Properties.Resources of the assembly
    /// that holds the XAML it is used in (the key itself when there is no such string).
    /// </summary>
    [MarkupExtensionReturnType(typeof(string))]
    public class LangResourceExtension : MarkupExtension
    {
        public string ResourceKey { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            var root = (serviceProvider?.GetService(typeof(IRootObjectProvider)) as IRootObjectProvider)?.RootObject;
            if (root == null || string.IsNullOrEmpty(this.ResourceKey))
            {
                return this.ResourceKey;
            }

            var assembly = root.GetType().Assembly;
            try
            {
                return new ResourceManager(assembly.GetName().Name + ".Properties.Resources", assembly).GetString(this.ResourceKey) ?? this.ResourceKey;
            }
            catch (MissingManifestResourceException)
            {
                return this.ResourceKey;
            }
        }
    }
}
