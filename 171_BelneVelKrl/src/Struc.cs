/*
 * Models a KRL STRUC declaration. Struc holds a name and a list of StrucItem entries; each entry
 * is a data type shared by one or more identifiers with optional index values. Setting Name also
 * replaces Type with a custom struc type of that name. ToKrl writes an optional Global prefix,
 * STRUC, the name and the items joined by commas, and each StrucItem writes its type followed by
 * its identifiers. GetMemberType searches all items for a member name.
 */
namespace BelneVel.Krl
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    using Serialization;

    using Interfaces;

    /// <summary>
    /// STRUC statement.
    /// </summary>
    public class Struc : DeclarationWithModifiers, IDataTypedItem
    {
        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public Struc()
        {
            // Items starts empty, so AddItem and ToKrl can use it directly.
            Items = new List<StrucItem>();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the items
        /// </summary>
        public List<StrucItem> Items { get; set; }

        private string name;

        /// <summary>
        /// Gets or sets the Name of the STRUC
        /// </summary>
        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                // Assigning Name rebuilds Type and overwrites any Type set earlier. Setting Type
                // after Name keeps that new value.
                this.name = value;
                this.Type = new CustomDataType(value, KnownCustomTypes.Struc);
            }
        }
        private DataType type;
        /// <summary>
        /// The type.
        /// </summary>
        public DataType Type
        {
            get
            {
                return this.type;
            }
            set
            {
                this.type = value;
            }
        }

        /// <summary>
        /// Gets the column where the name of the item is located
        /// </summary>
        public int NameColumn { get; internal set; }
        #endregion

        /// <summary>
        /// Tries to determine the type of a member given by name.
        /// </summary>
        public DataType GetMemberType(string memberName)
        {
            // Names are compared case-insensitively under the current culture, and the first item
            // that holds the name wins. For example, with items INT x and REAL y, looking up "Y"
            // returns the REAL type. The method returns null when no item holds the name.
            foreach (StrucItem strucItem in Items)
            {
                bool found = strucItem.Items.Any(item => item.Name.Equals(memberName, StringComparison.CurrentCultureIgnoreCase));
                if (found)
                    return strucItem.Type;
            }

            return null;
        }

        #region Public methods
        /// <summary>
        /// Creates an item with one identifier of a built-in base type. Each value in lengths is
        /// added to the identifier's Indices, so AddItem("m", t, 3, 4) adds 3 and then 4.
        /// </summary>
        public StrucItem AddItem(String name, BaseTypeEnum baseType, params int[] lengths)
        {
            var item = new StrucItem
                           {
                               Type = new BaseDataType(baseType)
                           };
            item.AddId(name, lengths);
            Items.Add(item);
            return item;
        }

        /// <summary>
        /// Same as the overload above, except that the item's type is a custom data type named by
        /// the type string.
        /// </summary>
        public StrucItem AddItem(String name, String type, params int[] lengths)
        {
            var item = new StrucItem
                           {
                               Type = new CustomDataType(type)
                           };
            item.AddId(name, lengths);
            Items.Add(item);
            return item;
        }
        #endregion

        #region Serializing
        public override string ToKrl(Version version, IndentationCounter indentationCounter)
        {
            var sb = new StringBuilder();
            // Global is written with this exact casing, followed by a space, before STRUC.
            if (Global)
                sb.Append("Global ");
            sb.Append("STRUC ");
            sb.Append(Name);
            sb.Append(" ");
            bool firstIteration = true;
            // Items are separated by ", ". For example, items INT a and REAL b, c produce STRUC P
            // INT a, REAL b, c.
            foreach (StrucItem i in Items)
            {
                if (firstIteration)
                {
                    firstIteration = false;
                }
                else
                {
                    sb.Append(", ");
                }

                sb.Append(i.ToKrl(version, indentationCounter));
            }

            AppendCommentIfExisting(sb);

            return sb.ToString();
        }
        #endregion
    }
    /// <summary>
    /// Represents one struct Item.
    /// </summary>
    public class StrucItem : KrlElement, IDataTypedItem
    {
        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public StrucItem()
        {
            // Items starts empty, so AddId and FillStructItem can append to it.
            this.Items = new List<Id>();
        }

        /// <summary>
        /// Builds an item from a map of identifier names to index values; a name mapped to null is
        /// added without indices.
        /// </summary>
        public StrucItem(Dictionary<string, int[]> idList)
            : this()
        {
            this.FillStructItem(idList);
        }
        #endregion

        #region Properties
        private DataType type;
        /// <summary>
        /// Gets or sets the data type of this item
        /// </summary>
        public DataType Type
        {
            get
            {
                return this.type;
            }
            set
            {
                this.type = value;
            }
        }

        /// <summary>
        /// Gets the ids that are stored into this struc item
        /// </summary>
        public List<Id> Items { get; set; }

        /// <summary>
        /// Adds an id
        /// </summary>
        /// <returns>The id added</returns>
        public Id AddId(String name, params int[] lengths)
        {
            // The new Id receives this item's Module. The Ids created by FillStructItem use the
            // single-argument constructor instead.
            var newId = new Id(name, Module);
            Items.Add(newId);
            // Passing null explicitly, or passing no lengths at all, adds the identifier without
            // indices.
            if (lengths != null)
                foreach (int length in lengths)
                    newId.Indices.Add(length);

            return newId;
        }

        private void FillStructItem(Dictionary<string, int[]> idList)
        {
            foreach (String id in idList.Keys)
            {
                var newId = new Id(id);
                if (idList[id] != null)
                    foreach (int length in idList[id])
                        newId.Indices.Add(length);

                Items.Add(newId);
            }
        }

        #endregion

        #region Serializing
        public override string ToKrl(Version version, IndentationCounter indentationCounter)
        {
            var sb = new StringBuilder();
            // Type must be set, because its text is written first. The identifiers follow after
            // one space, separated by ", ".
            sb.Append(Type.ToKrl(version, indentationCounter));
            sb.Append(" ");
            bool firstRun = true;
            foreach (Id id in Items)
            {
                if (firstRun)
                    firstRun = false;
                else
                    sb.Append(", ");

                sb.Append(id.ToKrl(version, indentationCounter));
            }
            return sb.ToString();
        }
        #endregion
    }
}
