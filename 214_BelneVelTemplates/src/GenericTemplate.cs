/*
 * A template made of a fixed list of ITemplateFile objects, with display data for a picker and
 * validation of the name the user enters. IsValidInContext first calls the virtual
 * IsUserNameValid, which accepts everything here and is tightened by KrlTemplate. It then asks the
 * context's ITemplateCreationValidation whether each file can be created under InsertionPath. Icon
 * picks an image by the files' extensions or by the icon URI from the description, using one
 * lazily created TemplateIcons cache shared with derived classes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Media;
using JetBrains.Annotations;
using BelneVel.Templates.Properties;

namespace BelneVel.Templates
{
    public class GenericTemplate : ITemplate
    {
        #region Fields

        private readonly IList<ITemplateFile> files;

        private string category;

        /// <summary>
        /// Created on first use by either Icon or the TemplateIcons property; both read and fill
        /// this same field.
        /// </summary>
        private TemplateIcons templateIcons;

        #endregion

        #region Constructors and Destructors

        public GenericTemplate(ITemplateProvider provider, string displayName, [CanBeNull] string category, string description, IList<ITemplateFile> files)
            : this(provider, displayName, category, description, null, files)
        {
        }

        public GenericTemplate(ITemplateProvider provider, string displayName, [CanBeNull] string category, string description, string icon, [NotNull] IList<ITemplateFile> files)
        {
            Provider = provider;
            this.category = category;
            DisplayName = displayName;
            Description = description;
            IconUri = icon;
            this.files = files;
        }

        #endregion

        #region Public Properties

        public string DisplayName { get; private set; }

        public virtual string Category
        {
            get
            {
                return category;
            }
            set
            {
                category = value;
            }
        }

        public virtual object Icon
        {
            get
            {
                if (templateIcons == null)
                {
                    templateIcons = new TemplateIcons();
                }

                // Extensions are compared with their leading dot and ignoring case. The order is:
                // any .sub wins, then .src together with .dat gives "module", then .src alone,
                // then .dat alone, else the default icon. E.g. files ".SRC" and ".dat" give the
                // module icon.
                if (string.IsNullOrEmpty(IconUri) || IconUri == TemplateIcons.DefaultIconIdentifier)
                {
                    var containsSubFile = files.Any(f => string.Equals(f.Extension, ".sub", StringComparison.OrdinalIgnoreCase));
                    var containsSrcFile = files.Any(f => string.Equals(f.Extension, ".src", StringComparison.OrdinalIgnoreCase));
                    var containsDatFile = files.Any(f => string.Equals(f.Extension, ".dat", StringComparison.OrdinalIgnoreCase));

                    if (containsSubFile)
                    {
                        return templateIcons.GetIcon("sub");
                    }

                    if (containsSrcFile && containsDatFile)
                    {
                        return templateIcons.GetIcon("module");
                    }

                    if (containsSrcFile)
                    {
                        return templateIcons.GetIcon("src");
                    }

                    if (containsDatFile)
                    {
                        return templateIcons.GetIcon("dat");
                    }

                    return templateIcons.DefaultIcon;
                }

                // Other URIs come from the cache, or are loaded once by AddIcon, which caches the
                // default icon when loading fails.
                ImageSource imageSource;
                if (templateIcons.TryGetIcon(IconUri, out imageSource))
                {
                    return imageSource;
                }

                return templateIcons.AddIcon(IconUri);
            }
        }

        public ITemplateProvider Provider { get; private set; }

        #endregion

        #region Explicit Interface Properties

        public string Description { get; protected set; }

        /// <summary>
        /// Stops at the first problem and sets errorMessage for it.
        /// context.TemplateCreationValidation is dereferenced here without a null check, so it must
        /// be set before calling.
        /// </summary>
        public virtual bool IsValidInContext(InsertionContext context, string userName, out string errorMessage)
        {
            if (!IsUserNameValid(context, userName, out errorMessage))
            {
                return false;
            }
            foreach (var file in files)
            {
                // The file name is derived from the user's name, e.g. "Main" with extension ".src"
                // gives "Main.src", which is then combined with InsertionPath.
                string fileName = file.GetFileName(userName);

                try
                {
                    if (!context.TemplateCreationValidation.CanCreateFile(Path.Combine(context.InsertionPath, fileName)))
                    {
                        errorMessage = string.Format(Resources.FileExistsAlready, fileName);
                        return false;
                    }
                }
                catch (DirectoryNotFoundException)
                {
                    errorMessage = string.Format(Resources.DirectoryDoesNotExist, Path.GetDirectoryName(fileName));
                    return false;
                }
            }

            return true;
        }

        #endregion

        #region Explicit Interface Methods

        /// <summary>
        /// Returns the list passed to the constructor, not a copy, so changes through it are seen
        /// by the template.
        /// </summary>
        public IEnumerable<ITemplateFile> GetFiles()
        {
            return files;
        }

        public virtual void Insert(string userName)
        {
        }

        /// <summary>
        /// Base rule: any name is valid and the message is empty; KrlTemplate overrides this.
        /// </summary>
        public virtual bool IsUserNameValid(InsertionContext context, string userName, out string errorMessage)
        {
            errorMessage = string.Empty;
            return true;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Raw icon string from the description; empty or TemplateIcons.DefaultIconIdentifier means
        /// the icon is chosen by extension.
        /// </summary>
        protected string IconUri { get; private set; }

        protected TemplateIcons TemplateIcons
        {
            get
            {
                if (templateIcons == null)
                {
                    templateIcons = new TemplateIcons();
                }

                return templateIcons;
            }
        }

        #endregion
    }
}
