using System;

namespace BelneVel.Dtms.Base.Attributes
{
    /// <summary>
    /// Description:<P />
    /// This attribute is used to define a filename pattern that the gui device loader uses
    /// to load a device description.<P />
    /// Allows to load multiple different device descriptions with the same .dtm. <P />
    /// Therefore one device loader with default settings may be registered for a .dtm <P />
    /// among n device loader with pattern matched settings. The invocation order of<P />
    /// the pattern matched loaders is not defined.<P />
    /// If no pattern matched loader provides a valid result, than the default settings<P />
    /// are used.<P />
    /// The default device loader is the loader without a filename pattern.<P />
    /// Documents:<P />
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public sealed class DeviceDescriptionFilenamePatternAttribute : Attribute
    {
        #region field
        /// <summary>
        /// Backing field for Name, the only member here that can be changed after construction.
        /// </summary>
        private string name_;
        #endregion
        #region ctor

        /// <summary>
        /// Custom ctor
        /// </summary>
        /// <param name="regex">
        /// .NET regular expression (case insensitive on windows)
        /// </param>
        /// <param name="name">
        /// Name of the pattern
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// Regex is null or empty or name is null or empty.
        /// </exception>
        public DeviceDescriptionFilenamePatternAttribute(string regex, string name)
        {
            // Both regex and name must be non-empty; null and empty alike throw
            // ArgumentNullException.
            if (string.IsNullOrEmpty(regex))
            {
                throw new ArgumentNullException("regex");
            }
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name");
            }
            Regex = regex;
            // With this constructor Pattern stays null; readers must then fall back to Regex.
            this.name_ = name;
        }

        /// <summary>
        /// Custom ctor
        /// </summary>
        /// <param name="regex">
        /// .NET regular expression
        /// (to be used when filesystem or part of the filesystem
        /// like the drive is case sensitive.)
        /// </param>
        /// <param name="name">
        /// Name of the pattern which is not related to its implementation
        /// </param>
        /// <param name="pattern">
        /// .Net regular expression (case insensitive on windows)
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// Regex is null or empty or name is null or empty.
        /// </exception>
        public DeviceDescriptionFilenamePatternAttribute(string regex, string name, string pattern)
                                                            : this(regex, name)
        {
            // A null pattern falls back to the regex, so Pattern is never null via this
            // constructor.
            Pattern = pattern ?? regex;
        }
        #endregion
        #region public properties
        /// <summary>
        /// .NET regular expression
        /// </summary>
        public string Regex { get; private set; }

        /// <summary>
        /// .Net regular expression (case insensitive on windows)
        /// Note that on case sensitive windows (tm) systems
        /// the pattern "winscp" with ignore case semmatics on
        /// would also find "WinSCP". Therefore this shall only
        /// be used when drive is case sensitive. Otherwise
        /// use Regex.
        /// If pattern is null then Regex is used.
        /// </summary>
        public string Pattern { get; private set; }

        /// <summary>
        /// Gets or sets the pattern name which should be userfriendly, this attribute
        /// is function write
        /// </summary>
        public string Name
        {
            get { return name_; }
            set { name_ = value; }
        }
        #endregion
    }
}
