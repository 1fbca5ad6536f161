/*
 * Caches WPF images for template icons under lowercased keys. Built-in icons for KRL file kinds
 * are registered at construction under their pack URI and short aliases such as "sub", "src",
 * "dat" and "module". Callers look up with TryGetIcon or GetIcon and fall back to AddIcon, which
 * loads a URI once and caches either the image or, if loading fails, the default icon.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace BelneVel.Templates
{
    public class TemplateIcons
    {
        #region Constants

        public const string DefaultIconIdentifier = "DefaultIcon";

        #endregion

        #region Fields

        private readonly Dictionary<string, ImageSource> icons = new Dictionary<string, ImageSource>();

        private BitmapImage defaultIcon;

        /// <summary>
        /// Guards Initialize, which the constructor already calls, so any further call does
        /// nothing.
        /// </summary>
        private bool initialized;

        #endregion

        #region Constructors and Destructors

        public TemplateIcons()
        {
            Initialize();
        }

        #endregion

        #region Public Properties

        public ImageSource DefaultIcon => defaultIcon;

        #endregion

        #region Public Methods and Operators

        public ImageSource AddIcon(string uri)
        {
            try
            {
                var imageSource = new BitmapImage(new Uri(uri));
                // Indexer assignment replaces any earlier entry for the same URI.
                icons[uri.ToLowerInvariant()] = imageSource;
                return imageSource;
            }
            catch (Exception)
            {
                // loading from uri failed -> use icon for unknown files instead
                icons[uri.ToLowerInvariant()] = defaultIcon;
                return defaultIcon;
            }
        }

        public bool Contains(string uri)
        {
            // An empty or null URI is reported as present without any lookup.
            if (string.IsNullOrEmpty(uri))
            {
                return true;
            }

            return icons.ContainsKey(uri.ToLowerInvariant());
        }

        /// <summary>
        /// Unlike TryGetIcon, a key that was never registered throws KeyNotFoundException.
        /// </summary>
        public ImageSource GetIcon(string uri)
        {
            return icons[uri.ToLowerInvariant()];
        }

        public void Initialize()
        {
            if (initialized)
            {
                return;
            }

            initialized = true; // Always set to true to avoid retries
            try
            {
                defaultIcon = new BitmapImage(new Uri("pack://application:,,,/BelneVel.Templates;component/Resources/DefaultIconUnknownFile.ico"));
            }
            catch
            {
                // With no default icon, failed loads cache null as their fallback.
                defaultIcon = null;
            }

            // Each icon is stored under its URI and each alias, lowercased, so GetIcon("SUB")
            // finds this first icon.
            AddIcon("pack://application:,,,/BelneVel.Templates;component/Resources/DefaultIconSub.ico", "sps", "submit", "sub", ".sub");
            AddIcon("pack://application:,,,/BelneVel.Templates;component/Resources/DefaultIconSrc.ico", "source", "src", ".src");
            AddIcon("pack://application:,,,/BelneVel.Templates;component/Resources/DefaultIconDat.ico", "dat", ".dat");
            AddIcon("pack://application:,,,/BelneVel.Templates;component/Resources/KrlModule.ico", "module", "srcdat", "datsrc");
        }

        public bool TryGetIcon(string uri, out ImageSource imageSource)
        {
            return icons.TryGetValue(uri.ToLowerInvariant(), out imageSource);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Uses Dictionary.Add, which throws on a duplicate key. On any failure, whether from
        /// loading or from a duplicate, only the URI key is mapped to the default icon.
        /// </summary>
        private void AddIcon(string uri, params string[] additionalKeys)
        {
            var key = uri.ToLowerInvariant();
            try
            {
                var imageSource = new BitmapImage(new Uri(uri));
                icons.Add(key, imageSource);
                foreach (var additionalKey in additionalKeys)
                {
                    icons.Add(additionalKey.ToLowerInvariant(), imageSource);
                }
            }
            catch
            {
                icons[key] = defaultIcon; // loading from uri failed -> use icon for unknown files instead
            }
        }

        #endregion
    }
}
