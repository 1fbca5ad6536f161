namespace BelneVel.MadaConfiguration.DataAccess.Implementation
{
    using System;
    using System.Reflection;
    using Syritia.ObjectStore;
    using Syritia.ObjectStore.DomainObjects;
    using BelneVel.Atoms;
    using BelneVel.MadaConfiguration.Model;

    /// <summary>
    /// Write action for updating the properties of MadaDatabase.
    /// </summary>
    public class PropertyWriteAction : DataAccessAction
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyWriteAction"/> class.
        /// </summary>
        /// <param name="rootObject">The root object of the model.</param>
        /// <param name="uri">Uniform resource identifier for a physical or logical resource.</param>
        /// <param name="value">The value to write.</param>
        public PropertyWriteAction(
            [JetBrains.Annotations.NotNull] INamedDomainObject rootObject,
            [JetBrains.Annotations.NotNull] Uri uri,
            [JetBrains.Annotations.NotNull] object value)
            : base(uri, value)
        {
            this.RootObject = rootObject;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the root object of the model.
        /// </summary>
        /// <value>The root object of the model path to be accessed.</value>
        [JetBrains.Annotations.NotNull]
        public INamedDomainObject RootObject { get; private set; }

        #endregion

        /// <summary>
        /// Sets the property.
        /// </summary>
        /// <param name="propertyOwner">The object for which the property is to be set.</param>
        /// <param name="propertyName">Name of the property which is to be set.</param>
        /// <param name="newValue">The value to set the property to.</param>
        /// <exception cref="System.ArgumentException">Property not found.</exception>
        public static void SetProperty(
            [JetBrains.Annotations.NotNull] IDomainObject propertyOwner,
            [JetBrains.Annotations.NotNull] string propertyName,
            [JetBrains.Annotations.CanBeNull] object newValue)
        {
            // Resolves the name against the owner's interface type, not its runtime class, so only
            // properties declared on that interface can be set.
            PropertyInfo property = propertyOwner.InterfaceType.Property(propertyName);
            if (property == null)
            {
                // The property name is passed as the parameter name so the exception message shows
                // which name failed.
                throw new ArgumentException("Property not found.", propertyName);
            }

            property.SetValue(propertyOwner, newValue, null);
        }

        /// <summary>
        /// Sets the property.
        /// </summary>
        /// <param name="propertyOwner">The root object of the Uri paths.</param>
        /// <param name="uri">Uniform resource identifier for a property of a model.</param>
        /// <param name="newValue">The value to set the property to.</param>
        /// <exception cref="System.ArgumentException">Property not found.</exception>
        public static void SetProperty(
            [JetBrains.Annotations.NotNull] INamedDomainObject propertyOwner,
            [JetBrains.Annotations.NotNull] Uri uri,
            [JetBrains.Annotations.CanBeNull] object newValue)
        {
            // Paths under /mada, /roboteam, /conveyor or /servogun are looked up by path in the
            // properties root; any other URI is treated as an owner path plus a fragment naming
            // the property.
            if (IsAllowedPropertyPath(uri))
            {
                // A plain property takes precedence; only when none exists at the path is a
                // structured node tried.
                var property = propertyOwner.PropertiesRoot.GetProperty(uri.LocalPath);
                if (property != null)
                {
                    property.Value = newValue;
                }
                else
                {
                    var node = propertyOwner.PropertiesRoot.GetNode(uri.LocalPath);
                    // When neither a property nor a node exists at the path, the write is skipped
                    // and no error is raised.
                    if (node != null)
                    {
                        StructConverter.SaveTypeValue(node, newValue);
                    }
                }
            }
            else
            {
                // The owner's name is compared from just after its first '#'; a name with no '#'
                // gives -1 + 1 = 0, so the whole name is used.
                var ownerPath = propertyOwner.Name.Substring(propertyOwner.Name.IndexOf('#') + 1);

                // Example: for a URI with local path "/Axis1" and fragment "#Offset" on an owner
                // named "x#Axis1", "Axis1" matches and the property "Offset" is set.
                var ownerdUriPath = uri.LocalPath.TrimStart('/');
                var propertyUriPath = uri.Fragment.TrimStart('#');

                // A URI that points at a different owner is ignored, with no error raised.
                if (ownerPath.Equals(ownerdUriPath))
                {
                    SetProperty(propertyOwner, propertyUriPath, newValue);
                }
            }
        }

        /// <summary>
        /// Determines whether direct access to the properties root of an <see cref="INamedDomainObject" /> is allowed.
        /// </summary>
        /// <param name="uri">The URI locating the property.</param>
        /// <returns>
        /// If direct property access is granted <see langword="true" />, otherwise <see langword="false" />.
        /// </returns>
        private static bool IsAllowedPropertyPath(Uri uri)
        {
            // The prefix check ignores case under the current culture, so "/MADA" and "/mada" both
            // qualify.
            string localPath = uri.LocalPath;
            return
                localPath.StartsWith("/mada", StringComparison.CurrentCultureIgnoreCase)
                || localPath.StartsWith("/roboteam", StringComparison.CurrentCultureIgnoreCase)
                || localPath.StartsWith("/conveyor", StringComparison.CurrentCultureIgnoreCase)
                || localPath.StartsWith("/servogun", StringComparison.CurrentCultureIgnoreCase);
        }

        #region Overrides of DataAccessAction

        /// <summary>
        /// Executes the action of writing a property.
        /// </summary>
        public override void Execute()
        {
            SetProperty(this.RootObject, this.Target, this.Value);
        }

        #endregion
    }
}
