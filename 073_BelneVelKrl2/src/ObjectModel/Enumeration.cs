/*
 * Models an ENUM declaration made of an identifier, an ordered list of items and optional GLOBAL
 * marking. It can edit the item list, test membership by name and write the declaration back as
 * KRL. Equality is by enumeration name only, so two declarations with the same name compare equal
 * whatever their items. Cloning copies the identifier, the global statement and every item by
 * cloning each.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.Serialization;
using BelneVel.Krl2.Visitors;

namespace BelneVel.Krl2.ObjectModel
{
    public class Enumeration : DeclarationWithDataType, IKrlEnumDeclaration, IEquatable<Enumeration>
    {
        #region Construction & Destruction

        public Enumeration()
        {
            items = new List<EnumerationItem>();
        }

        #endregion Construction & Destruction

        /// <summary>
        /// Global and Const are copied by value. The identifier, the global statement and each item
        /// are cloned, and the items are re-added through AddMember in their original order.
        /// </summary>
        public override object Clone()
        {
            var enumObj = new Enumeration { Line = this.Line, Column = this.Column , EndColumn = this.EndColumn , ParsedToLine = this.ParsedToLine };

            enumObj.Id = (Id)Id.Clone();
            enumObj.Global = Global;
            enumObj.Const = Const;

            if (GlobalStatement != null)
            {
                enumObj.GlobalStatement = (Global)GlobalStatement.Clone();
            }

            foreach (var item in Items)
            {
                enumObj.AddMember((EnumerationItem)item.Clone());
            }

            return enumObj;
        }

        #region IEquatable implementation

        /// <summary>
        /// Names are compared with object.Equals, so two enumerations whose names are both null
        /// also count as equal.
        /// </summary>
        public bool Equals(Enumeration other)
        {
            if ((object)other == null)
            {
                return false;
            }

            if ((object)this == other)
            {
                return true;
            }

            return object.Equals(other.Name, Name);
        }

        #endregion IEquatable implementation

        #region IKrlDeclaration Members

        public IKrlIdentifier Identifier
        {
            get
            {
                return Id;
            }
        }

        #endregion IKrlDeclaration Members

        #region IKrlNode Members

        public IEnumerable<EnumerationItem> Items
        {
            get
            {
                return items;
            }
        }

        public string Name
        {
            get
            {
                return Id.Name;
            }
        }

        public override string ToKrl(Version version, IndentationManager indentationManager)
        {
            var enumerationDefinition = new StringBuilder();

            if (Global)
            {
                // A stored global statement supplies its own text; otherwise the plain GLOBAL
                // keyword and a space are written.
                enumerationDefinition.Append(GlobalStatement != null ? GlobalStatement.ToKrl() : "GLOBAL ");
            }

            enumerationDefinition.Append("ENUM ");

            enumerationDefinition.Append(Name);

            enumerationDefinition.Append(" ");

            // Items are separated by a bare comma with no space. An enumeration without items ends
            // after its name and a trailing space.
            var isFirst = true;

            foreach (var item in Items)
            {
                if (isFirst)
                {
                    isFirst = false;
                }
                else
                {
                    enumerationDefinition.Append(",");
                }

                enumerationDefinition.Append(item.ToKrl(version, indentationManager));
            }

            AppendCommentIfExisting(enumerationDefinition);
            return enumerationDefinition.ToString();
        }

        public IEnumerable<IKrlNode> GetElements()
        {
            if (Id != null)
            {
                yield return Id;
            }

            // Null entries in the item list are skipped, so no null child is yielded.
            foreach (var enumItem in Items.Where(i => i != null))
            {
                yield return enumItem;
            }
        }

        #endregion IKrlNode Members

        #region private Fields & Properties

        /// <summary>
        /// Backing list behind Items. Within this class it changes only through AddMember,
        /// InsertMember and RemoveMember.
        /// </summary>
        private readonly IList<EnumerationItem> items;

        public Id Id { get; internal set; }

        public int NameColumn
        {
            get; internal set;
        }

        #endregion private Fields & Properties

        #region public Methods

        /// <summary>
        /// Appends the item at the end and returns the same instance, so a caller can add it and
        /// keep a reference in one step.
        /// </summary>
        public EnumerationItem AddMember(EnumerationItem enumMember)
        {
            items.Add(enumMember);
            return enumMember;
        }

        /// <summary>
        /// A leading '#' is stripped and the match ignores case, so '#red' matches an item named
        /// RED. A null argument throws on TrimStart.
        /// </summary>
        public bool Contains(string member)
        {
            member = member.TrimStart('#');
            return Items.Any(item => item.Name.Equals(member, StringComparison.InvariantCultureIgnoreCase));
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // The type check is exact, so an instance of a subclass never equals an Enumeration
            // through this overload.
            if (obj.GetType() != typeof(Enumeration))
            {
                return false;
            }

            return Equals((Enumeration)obj);
        }

        public override int GetHashCode()
        {
            // Mixes the name hash with the base hash using XOR; a null name contributes 0 for the
            // name part.
            return (Name != null ? Name.GetHashCode() : 0) ^ base.GetHashCode();
        }

        /// <summary>
        /// Returns -1 when the item is not in the list.
        /// </summary>
        public int IndexOf(EnumerationItem member)
        {
            return items.IndexOf(member);
        }

        /// <summary>
        /// The index must lie between 0 and the item count inclusive, or the list throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public void InsertMember(int index, EnumerationItem member)
        {
            items.Insert(index, member);
        }

        /// <summary>
        /// Removing an item that is not present does nothing.
        /// </summary>
        public void RemoveMember(EnumerationItem enumMember)
        {
            items.Remove(enumMember);
        }
        #endregion public Methods
    }
}
