namespace BelneVel.Common.Technology.InlineFormGeneration.Attributes
{
    /// <summary>
    /// An attribute to mark list like structures as to appear as drop down box in PARA views.
    /// The inline form generator will create enums as hidden helper structures required by KRL.
    /// So if the CwList BOP type(s) is/are not included this attribute has to be used carefully.
    /// </summary>
    public class IsListAttribute : StringAttribute
    {
        /// <summary>
        /// Gets the name of the pictures dictionary.
        /// </summary>
        /// <value>
        /// The name of the pictures dictionary.
        /// </value>
        public string PicturesDictName { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="IsListAttribute"/> class.
        /// </summary>
        /// <param name="value">The (current) item to be marked as list.</param>
        public IsListAttribute(string value)
            : base(value)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IsListAttribute"/> class.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="picturesDictName">Name of the pictures dictionary.</param>
        public IsListAttribute(string value, string picturesDictName) : base(value)
        {
            // Stays null when the single-argument constructor is used, so readers have to treat a
            // missing pictures dictionary as a list shown without images.
            PicturesDictName = picturesDictName;
        }
    }
}
