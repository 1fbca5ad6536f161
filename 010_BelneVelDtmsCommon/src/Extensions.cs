namespace BelneVel.Dtms.Common
{
    using System;
    using System.IO;
    using System.Net.NetworkInformation;

    using Jigfdt.Fdt100;

    /// <summary>
    /// Small helpers the readers of the XML and binary files share.
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// The all-zero MAC address of a device whose address is not known yet.
        /// </summary>
        public static readonly PhysicalAddress EmptyAddress = new PhysicalAddress(new byte[6]);

        /// <summary>
        /// The interned copy of the string, so that repeated values share one instance.
        /// </summary>
        public static string Intern(this string value)
        {
            return value == null ? null : string.Intern(value);
        }

        /// <summary>
        /// The name as a DeviceNet or PROFIBUS device name: only ASCII letters, digits and
        /// underscores are kept, every other character is removed (null stays null).
        /// </summary>
        public static string DeviceNetProfibusDeviceNameRemoveInvalidChars(this string name)
        {
            if (name == null)
            {
                return null;
            }

            var result = new System.Text.StringBuilder(name.Length);
            foreach (var c in name)
            {
                if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || c == '_')
                {
                    result.Append(c);
                }
            }

            return result.ToString();
        }

        public static byte[] ReadBytes(this BinaryReader reader, uint count)
        {
            return reader.ReadBytes(checked((int)count));
        }

        /// <summary>
        /// The value of the DTM's variable (its public property) of that name, or null when the DTM
        /// has no such variable or its value is not of the asked type.
        /// </summary>
        public static object GetVariable(IDtm dtm, string name, Type type)
        {
            var property = dtm?.GetType().GetProperty(name);
            var value = property?.CanRead == true ? property.GetValue(dtm, null) : null;
            return value != null && type.IsInstanceOfType(value) ? value : null;
        }

        /// <summary>
        /// Sets the DTM's variable (its public property) of that name; false when the DTM has no
        /// such writable variable.
        /// </summary>
        public static bool SetVariable(IDtm dtm, string name, object value)
        {
            var property = dtm?.GetType().GetProperty(name);
            if (property?.CanWrite != true)
            {
                return false;
            }

            property.SetValue(dtm, value, null);
            return true;
        }
    }
}
