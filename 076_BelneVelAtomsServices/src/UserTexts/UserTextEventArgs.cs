/*
 * Event data holding a user-text key, its optional value and the culture it applies to. The key
 * must not be null, while Culture is set after construction and may stay null.
 */
using System;
using System.Globalization;
using JetBrains.Annotations;

namespace BelneVel.AtomsServices.UserTexts
{
    public class UserTextEventArgs : EventArgs
    {
        public UserTextEventArgs([NotNull] string key, [CanBeNull] string value)
        {
            if (key == null)
            {
                throw new ArgumentNullException(nameof(key));
            }

            Key = key;
            Value = value;
        }

        public string Key { get; }

        [CanBeNull]
        public string Value { get; }

        public CultureInfo Culture { get; set; }
    }
}
