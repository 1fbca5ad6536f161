/*
 * Specializes GenericTemplate for templates containing KRL files, where the user's name becomes a
 * module name. That name must be a valid KRL identifier, allowed by KeywordTable and not already
 * used by another module. IsValidInContext checks the module clash, then defers to the base, which
 * calls the overridden IsUserNameValid before checking each file path.
 */
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Media;
using JetBrains.Annotations;
using BelneVel.Krl2;

namespace BelneVel.Templates
{
    public class KrlTemplate : GenericTemplate
    {
        #region Static Fields

        /// <summary>
        /// One letter, underscore or $, then up to 23 more of those or digits, so 1 to 24
        /// characters: "Main_1" passes, while "1Main" and any 25-character name fail.
        /// </summary>
        private static readonly Regex validKrlNameRegex = new Regex("^(?<Name>[A-Za-z_$]{1}[A-Za-z_$0-9]{0,23})$", RegexOptions.Compiled);

        #endregion

        #region Constructors and Destructors

        public KrlTemplate(ITemplateProvider provider, string displayName, [CanBeNull] string category, string description, string icon, [NotNull] System.Collections.Generic.IList<ITemplateFile> files)
            : base(provider, displayName, category, description, icon, files)
        {
        }

        #endregion

        #region Public Properties

        public override object Icon
        {
            get
            {
                // Empty or default identifiers go to the base's extension-based choice; custom
                // URIs use the same cache lookup as the base.
                if (string.IsNullOrEmpty(IconUri) || IconUri == TemplateIcons.DefaultIconIdentifier)
                {
                    return base.Icon;
                }

                ImageSource imageSource;
                if (TemplateIcons.TryGetIcon(IconUri, out imageSource))
                {
                    return imageSource;
                }

                return TemplateIcons.AddIcon(IconUri);
            }
        }

        protected static Regex ValidKrlNameRegex => validKrlNameRegex;

        #endregion

        #region Public Methods and Operators

        public static bool IsKrlFile(string extension)
        {
            return KrlExtensions.IsKrlFile(extension);
        }

        public override bool IsUserNameValid(InsertionContext context, string userName, out string errorMessage)
        {
            errorMessage = string.Empty;
            // The checks apply only if at least one file has a KRL extension; otherwise any name
            // is accepted.
            if (GetFiles().Any(f => KrlExtensions.IsKrlFile(f.Extension)))
            {
                // Both the keyword table and the pattern must accept the name; either failure
                // gives the same message.
                if (!KeywordTable.Instance.AllowedAsModule(userName) || !ValidKrlNameRegex.IsMatch(userName))
                {
                    errorMessage = Properties.Resources.ModuleNameInvalid;
                    return false;
                }

                if (context.TemplateCreationValidation != null && !context.TemplateCreationValidation.CanInsertKrlModuleWithName(userName))
                {
                    errorMessage = Properties.Resources.ModulNameExistsAlready;
                    return false;
                }
            }

            return true;
        }

        public override bool IsValidInContext(InsertionContext context, string userName, out string errorMessage)
        {
            // As in IsUserNameValid, a null TemplateCreationValidation skips the clash check.
            if (context.TemplateCreationValidation != null && !context.TemplateCreationValidation.CanInsertKrlModuleWithName(userName))
            {
                errorMessage = Properties.Resources.ModulNameExistsAlready;
                return false;
            }

            // The base calls IsUserNameValid, which repeats the clash check, before the per-file
            // path checks run.
            return base.IsValidInContext(context, userName, out errorMessage);
        }

        #endregion
    }
}
