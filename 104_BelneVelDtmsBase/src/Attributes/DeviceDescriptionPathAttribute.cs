using System;

namespace BelneVel.Dtms.Base.Attributes
{
    /// <summary>
    /// Description:<P />
    /// This attribute is used to define the path of a device description.<P />
    /// Documents:<P />
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DeviceDescriptionPathAttribute : Attribute
    {
        #region ctor

        /// <summary>
        /// Custom ctor
        /// </summary>
        /// <param name="path">Path of the device description.</param>
        /// <exception cref="InvalidOperationException">
        /// Path is null or empty.
        /// </exception>
        public DeviceDescriptionPathAttribute(string path)
        {
            // Null or empty paths throw InvalidOperationException, not an argument exception.
            if (string.IsNullOrEmpty(path))
            {
                throw new InvalidOperationException();
            }
            Path = path;
        }
        #endregion
        #region public properties
        /// <summary>
        /// Path of the device description.
        /// </summary>
        public string Path { get; private set; }
        #endregion
    }
}
