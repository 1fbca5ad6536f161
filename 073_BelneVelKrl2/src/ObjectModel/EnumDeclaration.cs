using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;

namespace BelneVel.Krl2.ObjectModel
{
    /// <summary>
    ///     Represents an enumeration declaration.
    /// </summary>
    /// <example><![CDATA[
    /// DEF MyProg ( )
    ///     ENUM days_of_weekdays mon, tue, wed, thu, fri, sat, sun
    ///     DECL days_of_weekdays day
    ///     DECL int index
    ///
    ///     day = #mon
    ///     index = $ENUM_VALUE_INT(day.@num)
    /// END
    /// ]]></example>
    internal class EnumDeclaration : DeclarationWithDataType, IKrlEnumDeclaration, IEquatable<EnumDeclaration>, IMultiElementLine
    {
        /// <summary>
        ///     Holds the name of the enumeration.
        /// </summary>
        private Id id;
        /// <summary>
        /// Kept in declaration order; ToKrl writes the items in this order.
        /// </summary>
        private readonly IList<IKrlEnumItem> items;
        /// <summary>
        /// Built lazily from the name and cleared whenever Id changes.
        /// </summary>
        private IKrlDataType type;

        public EnumDeclaration()
        {
            items = new List<IKrlEnumItem>();
        }
        
        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>
        /// true if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.
        /// </returns>
        public bool Equals(EnumDeclaration other)
        {
            // Two declarations are equal when their names are equal; items are not compared.
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            return Equals(other.Name, Name);
        }

        public override IKrlDataType Type
        {
            // Created on first read and cached until Id is set again.
            get { return type ?? (type = CreateType()); }
            internal set
            {
                type = value;
            }
        }

        public override object Clone()
        {
            var clone = new EnumDeclaration
                           {
                               Line = Line,
                               Column = Column,
                               EndColumn = EndColumn,
                               ParsedToLine = ParsedToLine
                           };
            // Id is assigned through its setter, which clears the cached type so the clone builds
            // its own.
            clone.Id = CloneProperty(clone, x => x.Id);
            clone.GlobalModifier = CloneProperty(clone, x => x.GlobalModifier);
            clone.ConstantModifier = CloneProperty(clone, x => x.ConstantModifier);
            // Items are cloned one by one so the clone owns separate item nodes.
            foreach (var member in Items)
            {
                clone.AddMember((EnumerationItem)member.Clone());
            }

            return clone;
        }

        public IKrlIdentifier Identifier { get { return Id; } }

        public IEnumerable<IKrlIdentifierReference> GetReferences() => FindReferences(Name);

        public IEnumerable<IKrlEnumItem> Items
        {
            get { return items; }
        }

        /// <summary>
        ///     The name of the enumeration.
        /// </summary>
        /// <value>
        ///     The name of the enumeration.
        /// </value>
        public string Name
        {
            // Throws when Id has not been set.
            get { return Id.Name; }
        }

        public override string ToKrl(IFormatterContext context)
        {
            var formattedText = new StringBuilder();
            // The CONST modifier is not written here; only GLOBAL is.
            if (GlobalModifier != null)
            {
                formattedText.Append("GLOBAL ");
            }

            formattedText.Append("ENUM ");
            formattedText.Append(Name);
            formattedText.Append(" ");

            var first = true;
            foreach (var member in Items)
            {
                if (first)
                {
                    first = false;
                }
                else
                {
                    // Items are separated by a comma with no space, e.g. "ENUM days mon,tue,wed".
                    formattedText.Append(",");
                }
                formattedText.Append(member.ToKrl(context));
            }
            AppendCommentIfExisting(formattedText);

            return formattedText.ToString();
        }

        /// <summary>
        ///     Determines whether this instance contains the specified member.
        /// </summary>
        /// <param name="member">The name of the member.</param>
        /// <returns>
        ///     <c>true</c> if this instance contains the specified member;
        ///     otherwise <c>false</c>.
        /// </returns>
        /// <remarks>
        ///     If there is a leading '#', it is removed.
        /// </remarks>
        public bool Contains(string member)
        {
            // Remove leading '#' if necessary
            member = member.TrimStart('#');

            // Item names are compared ignoring case, e.g. "#MON" matches item "mon".
            return Items.Any(item => item.Name.Equals(member, StringComparison.InvariantCultureIgnoreCase));
        }

        public override void AcceptVisitor([NotNull] IStatementVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }

            visitor.VisitEnumDeclaration(this);
        }

        public IEnumerable<IKrlNode> GetElements()
        {
            // Yields the name first and then the items in order, skipping a missing name and null
            // items.
            if (Id != null)
            {
                yield return Id;
            }

            foreach (var enumerationItem in Items.Where(i => i != null))
            {
                yield return enumerationItem;
            }
        }

        /// <summary>
        ///     The KrlIdentifier instance representing the name of
        ///     the enumeration.
        /// </summary>
        /// <value>
        ///     The ID.
        /// </value>
        public Id Id
        {
            get { return id; }
            internal set
            {
                id = value;
                // A new name invalidates the cached type, which is built from the name.
                Type = null;
            }
        }

        /// <summary>
        ///     Returns the column where the name of the enum ends.
        /// </summary>
        /// <value>
        ///     The column where the name of the enum ends.
        /// </value>
        /// <returns>
        ///     The zero-based column where the name of the enum ends.
        /// </returns>
        public int NameColumn { get; internal set; }

        public EnumerationItem AddMember(EnumerationItem enumMember)
        {
            items.Add(enumMember);
            return enumMember;
        }

        /// <summary>
        /// Determines whether the specified <see cref="object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
        /// <returns>
        /// <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The exact type must match, so subclasses never compare equal here.
            if (obj.GetType() != typeof(EnumDeclaration)) return false;
            return Equals((EnumDeclaration)obj);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
        /// </returns>
        public override int GetHashCode()
        {
            // Hashes by name only, matching Equals.
            if (Name == null) return 0;
            return Name.GetHashCode();
        }

        public int IndexOf(IKrlEnumItem member)
        {
            return items.IndexOf(member);
        }

        public void InsertMember(int index, IKrlEnumItem member)
        {
            // Throws when index is outside 0 to the item count.
            items.Insert(index, member);
        }

        /// <summary>
        ///     Removes the specified enum member from the definition.
        /// </summary>
        /// <param name="enumMember">The enum member.</param>
        public void RemoveMember(IKrlEnumItem enumMember)
        {
            items.Remove(enumMember);
        }

        /// <summary>
        ///     Returns the end position in a line (0 indexed).
        /// </summary>
        /// <value>
        ///     The end column.
        /// </value>
        /// <returns>
        ///     The end position in a line.
        /// </returns>
        public override int EndColumn
        {
            // The line ends where the last item ends; with no items the stored end column is used.
            get { return items?.LastOrDefault()?.EndColumn ?? base.EndColumn; }
        }

        private DataType CreateType()
        {
            // The type takes its name and position from this declaration and is parented to it.
            return new CustomDataType(Id.Name, KnownCustomTypes.Enum)
                   {
                       Module = Module,
                       Parent = this,
                       Line = Line,
                       Column = Column,
                       EndColumn = EndColumn
                   };
        }
    }
}
