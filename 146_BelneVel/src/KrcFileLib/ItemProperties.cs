using System;
using BelneVel.KrcFileLib.Implementation;
namespace BelneVel.KrcFileLib
{
    /// <summary>
    /// Properties of a file or folder.
    /// </summary>
    public struct ItemProperties
    {
        /// <summary>
        /// The file system attributes of the item.
        /// </summary>
        public ItemAttributes Attributes;
        /// <summary>
        /// The creation time of the item.
        /// </summary>
        public DateTime CreationTime;
        /// <summary>
        /// The edit mode of the item.
        /// </summary>
        public EditModes EditMode;
        /// <summary>
        /// The item type of the item.
        /// </summary>
        public ItemTypes ItemType;
        /// <summary>
        /// The last access time of the item.
        /// </summary>
        public DateTime LastAccessTime;
        /// <summary>
        /// The last write time of the item.
        /// </summary>
        public DateTime LastWriteTime;
        /// <summary>
        /// The size of the file in bytes (0 if folder).
        /// </summary>
        public long Length;
        /// <summary>
        /// The name of the item.
        /// </summary>
        public string Name;

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemProperties"/> struct.
        /// </summary>
        /// <param name="itemType">Type of the item.</param>
        /// <param name="name">The name.</param>
        /// <param name="lowSize">The low value of the size (less than 32 Bit).</param>
        /// <param name="highSize">The high value of the size (greater than 32 Bit).</param>
        /// <param name="attributes">The attributes.</param>
        /// <param name="lowTimeCreated">The low value of the creation time.</param>
        /// <param name="highTimeCreated">The high value of the creation time.</param>
        /// <param name="biasCreated">The bias of the creation time.</param>
        /// <param name="lowTimeAccess">The low value of the last access time.</param>
        /// <param name="highTimeAccess">The high value of the last access time.</param>
        /// <param name="biasAccess">The bias of the last access time.</param>
        /// <param name="lowTimeModified">The low value of the  modified time.</param>
        /// <param name="highTimeModified">The high value of the modified time.</param>
        /// <param name="biasModified">The bias of the modified time.</param>
        /// <param name="editMode">The edit mode.</param>
        internal ItemProperties(
            int itemType,
            string name,
            int lowSize, int highSize,
            int attributes,
            int lowTimeCreated, int highTimeCreated, int biasCreated,
            int lowTimeAccess, int highTimeAccess, int biasAccess,
            int lowTimeModified, int highTimeModified, int biasModified,
            int editMode)
        {
            // The raw integers are cast straight to the enums without checking, so unknown values
            // pass through unchanged.
            ItemType = (ItemTypes)itemType;
            Name = name;
            // highSize and lowSize are the upper and lower 32 bits of the size. They are cast to
            // uint so that a low word with its top bit set is not sign-extended, for example high
            // 1 and low 0 give 4294967296.
            Length = KRLConvert.HiLowToInt64((uint)highSize, (uint)lowSize);
            Attributes = (ItemAttributes)attributes;
            // KRLConvert takes the high word first, which is the reverse of the order in this
            // constructor's parameters.
            CreationTime = KRLConvert.KRLTimeToDateTime(highTimeCreated, lowTimeCreated, biasCreated);
            LastAccessTime = KRLConvert.KRLTimeToDateTime(highTimeAccess, lowTimeAccess, biasAccess);
            LastWriteTime = KRLConvert.KRLTimeToDateTime(highTimeModified, lowTimeModified, biasModified);
            EditMode = (EditModes)editMode;
        }
    }
}
