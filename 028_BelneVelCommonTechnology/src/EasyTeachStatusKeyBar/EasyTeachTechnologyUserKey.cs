using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Common.Technology.EasyTeachStatusKeyBar.Contracts;

namespace BelneVel.Common.Technology.EasyTeachStatusKeyBar
{
    public class EasyTeachTechnologyUserKey
    {
        /// <summary>
        /// The empty image URI.
        /// </summary>
        private readonly Uri emptyImageUri = new Uri("pack://application:,,,/BelneVel.Common.Technology;component/EasyTeachStatusKeyBar/Images/EmptyImage.png");

        /// <summary>
        /// Initializes a new instance of the <see cref="EasyTeachTechnologyUserKey"/> class.
        /// </summary>
        /// <param name="id">The unique ID of the status key.</param>
        /// <param name="kxrKey">The KXR key that is used for the switch status.</param>
        /// <param name="kxrModuleName">>Name of the KXR module.</param>
        public EasyTeachTechnologyUserKey(string id, string kxrKey, string kxrModuleName, string technologyName)
        {
            Id = id;
            KxrKey = kxrKey;
            KxrModuleName = kxrModuleName;
            TechnologyName = technologyName;
            // Translation is on by default, so GetText resolves the key through the owner's
            // resources unless a caller turns it off.
            Translate = true;
            // Defaults to true so a new key shows text; setting it false makes GetText return an
            // empty string before anything else is checked.
            AreAnyTechnologieKeysPresent = true;

            // Per default all types are allowed.
            AllowedMovementBaseTypes = Enum.GetValues(typeof(MovementBaseTypes)).Cast<MovementBaseTypes>().ToList();
            // Copies every enum member, so a freshly built key allows all movement types until the
            // lists are narrowed.
            AllowedMovementSplineTypes = Enum.GetValues(typeof(MovementSplineTypes)).Cast<MovementSplineTypes>().ToList();
            // ReSharper disable once ConvertClosureToMethodGroup
            AllowedMovementBaseTypesImages = Enum.GetValues(typeof(MovementBaseTypes)).Cast<MovementBaseTypes>().ToDictionary(moveType => moveType, moveType => emptyImageUri);
            // ReSharper disable once ConvertClosureToMethodGroup
            AllowedMovementSplineTypesImages = Enum.GetValues(typeof(MovementSplineTypes)).Cast<MovementSplineTypes>().ToDictionary(moveType => moveType, movetype => emptyImageUri);
        }

        /// <summary>
        /// Gets or sets the allowed movement base types.
        /// </summary>
        /// <value>
        /// The allowed movement types.
        /// </value>
        public List<MovementBaseTypes> AllowedMovementBaseTypes { get; set; }

        /// <summary>
        /// Gets or sets a dictionary with the movement type as key and the related image Uri as string .
        /// </summary>
        /// <value>
        /// The allowed movement types images.
        /// </value>
        public Dictionary<MovementBaseTypes, Uri> AllowedMovementBaseTypesImages { get; set; }

        /// <summary>
        /// Gets or sets the allowed movement spline types.
        /// </summary>
        /// <value>
        /// The allowed movement spline types.
        /// </value>
        public List<MovementSplineTypes> AllowedMovementSplineTypes { get; set; }

        /// <summary>
        /// Gets or sets a dictionary with the movement type as key and the related image Uri as string .
        /// </summary>
        /// <value>
        /// The allowed movement spline types images.
        /// </value>
        public Dictionary<MovementSplineTypes, Uri> AllowedMovementSplineTypesImages { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether any technology keys are present.
        /// </summary>
        /// <value>
        ///   <c>true</c> if any technology keys are present; otherwise, <c>false</c>.
        /// </value>
        public bool AreAnyTechnologieKeysPresent { get; set; }

        /// <summary>
        /// The unique ID of the status key.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the image URI.
        /// </summary>
        /// <value>
        /// The image URI.
        /// </value>
        public Uri ImageUri { get; set; }

        /// <summary>
        /// Gets the KXR key.
        /// </summary>
        /// <value>
        /// The KXR key.
        /// </value>
        public string KxrKey { get; private set; }

        /// <summary>
        /// Gets the name of the KXR module.
        /// </summary>
        /// <value>
        /// The name of the KXR module.
        /// </value>
        public string KxrModuleName { get; private set; }

        /// <summary>
        /// Gets or sets the last selected movement base type.
        /// </summary>
        /// <value>
        /// The last selected movement type.
        /// </value>
        public MovementBaseTypes LastSelectedMovementBaseType { get; set; }

        /// <summary>
        /// Gets or sets the last selected movement spline type.
        /// </summary>
        /// <value>
        /// The last selected movement spline type.
        /// </value>
        public MovementSplineTypes LastSelectedMovementSplineType { get; set; }

        /// <summary>
        /// Gets or sets the name of the technology.
        /// </summary>
        /// <value>
        /// The name of the technology.
        /// </value>
        public string TechnologyName { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the content of the key should be translated via a translate service.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance should be translated; otherwise, <c>false</c>.
        /// </value>
        public bool Translate { get; set; }

        /// <summary>
        /// Gets or sets the owner user key bar.
        /// This is needed for translation.
        /// </summary>
        /// <value>
        /// The owner user key bar.
        /// </value>
        internal EasyTeachUserKeyBar OwnerUserKeyBar { get; set; }

        /// <summary>
        /// Gets the text.
        /// </summary>
        /// <returns>The text for the key bar.</returns>
        public string GetText()
        {
            // Checked first, so a bar without technology keys shows no text even when translation
            // is disabled or the KXR key is set.
            if (!AreAnyTechnologieKeysPresent)
            {
                return string.Empty;
            }

            if (!Translate)
            {
                // Untranslated keys show the raw KXR key, which may be null.
                return KxrKey;
            }

            // Without a module name the key alone is looked up; OwnerUserKeyBar must already be
            // assigned or this throws a NullReferenceException.
            if (string.IsNullOrEmpty(KxrModuleName))
            {
                return OwnerUserKeyBar.OwnerRepository.Resources.GetString(this, KxrKey);
            }

            // The lookup id joins module and key with '#', e.g. module "Weld" and key "On" become
            // "Weld#On". An empty key skips the lookup and yields an empty caption.
            return !string.IsNullOrEmpty(KxrKey) ?
                OwnerUserKeyBar.OwnerRepository.Resources.GetString(this, KxrModuleName + "#" + KxrKey) :
                string.Empty;
        }
    }
}
