/*
 * Attribute that records a key, a label, a picture path and a left-or-not alignment. Three
 * subclasses differ from it only by type.
 */
using System;

namespace BelneVel.Common.Technology.Krl.Attributes
{
    public class GroupPictureAttribute : Attribute
    {
        public GroupPictureAttribute(string key, string label, string alignment, string path)
        {
            this.Key = key;
            this.Label = label;
            // The alignment is trimmed and compared in upper case. " left " gives true, while
            // "Center" or "right" gives false. A null alignment throws NullReferenceException.
            this.AlignLeft = alignment.Trim().ToUpper() == "LEFT";
            this.Path = path;
        }

        public string Key { get; }
        public string Label { get; }
        public bool AlignLeft { get; }
        public string Path { get; }
    }

    /// <summary>
    /// Group1, Group2 and Group3 add nothing to the base except a distinct attribute type.
    /// </summary>
    public class Group1PictureAttribute : GroupPictureAttribute
    {
        public Group1PictureAttribute(string key, string label, string alignment, string path)
            : base(key, label, alignment, path)
        {
        }
    }

    public class Group2PictureAttribute : GroupPictureAttribute
    {
        public Group2PictureAttribute(string key, string label, string alignment, string path)
            : base(key, label, alignment, path)
        {
        }
    }

    public class Group3PictureAttribute : GroupPictureAttribute
    {
        public Group3PictureAttribute(string key, string label, string alignment, string path)
            : base(key, label, alignment, path)
        {
        }
    }
}
