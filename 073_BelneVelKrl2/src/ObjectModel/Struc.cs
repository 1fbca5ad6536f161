/*
 * Models a STRUC declaration as an ordered list of StrucMember groups, each giving one type to one
 * or more names. Setting Id also rebuilds Type as a custom struc type named after it, so an
 * explicit Type must be assigned after the Id. ToKrl writes the declaration back as text, and the
 * lookups search member names case-insensitively. The static factories build the predefined
 * structures FRAME, AXIS, POS, their E3 and E6 variants, and CALL_STACK.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ObjectModel
{
    public class Struc : DeclarationWithModifiers, IKrlStrucDeclaration
    {
        /// <summary>
        /// Member groups in declaration order. ToKrl, Clone and every lookup walk this list, so its
        /// order is the order written out and the order searched.
        /// </summary>
        private readonly List<StrucMember> items;

        /// <summary>
        /// Backing field for Id, written only through the Id setter so that Type stays in step with
        /// the name.
        /// </summary>
        private Id id;

        public Struc()
        {
            // Only the list is created here. Id stays null until assigned, so Name returns empty
            // and Clone cannot run yet.
            items = new List<StrucMember>();
        }

        /// <summary>
        /// Copies the source position, the Global and Const flags, and every member group, cloning
        /// each group and the GlobalStatement when present. Type is not copied: assigning the
        /// cloned Id rebuilds it from the name, so a Type set afterwards on the original, as
        /// FromType does, does not carry over.
        /// </summary>
        public override object Clone()
        {
            var clone = new Struc
            {
                Line = Line,
                Column = Column,
                ParsedToLine = ParsedToLine,
                EndColumn = EndColumn
            };
            // Id must be non-null, and assigning it through the property also sets clone.Type.
            clone.Id = (Id)Id.Clone();
            clone.Global = Global;
            // The clone keeps its default GlobalStatement when the original has none.
            if (GlobalStatement != null)
            {
                clone.GlobalStatement = (Global)GlobalStatement.Clone();
            }

            clone.Const = Const;
            foreach (StrucMember member in this.Items)
            {
                // Each group is cloned rather than shared with the original.
                StrucMember memberClone = (StrucMember)member.Clone();
                clone.AddMember(memberClone);
            }

            return clone;
        }

        /// <summary>
        /// Replaced whenever Id is assigned. A value set directly lasts only until the next Id
        /// assignment.
        /// </summary>
        public DataType Type { get; set; }

        public IKrlIdentifier Identifier => Id;

        /// <summary>
        /// Not supported; always throws.
        /// </summary>
        public IEnumerable<IKrlIdentifierReference> GetReferences()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Writes the optional GLOBAL prefix, then STRUC, the name and a space, then each member
        /// group's own text separated by ', ', and finally any trailing comment. A global struc P
        /// with two groups gives 'GLOBAL STRUC P ' followed by the two group texts joined by a
        /// comma.
        /// </summary>
        public override string ToKrl(Version version, IndentationManager indentationManager)
        {
            var text = new StringBuilder();
            if (Global)
            {
                text.Append("GLOBAL ");
            }
            text.Append("STRUC ");
            text.Append(Name);
            text.Append(" ");
            // The flag puts the separator only between groups, never before the first.
            bool first = true;
            foreach (StrucMember strucMember in Items)
            {
                if (first)
                {
                    first = false;
                }
                else
                {
                    text.Append(", ");
                }

                text.Append(strucMember.ToKrl(version, indentationManager));
            }

            AppendCommentIfExisting(text);
            return text.ToString();
        }

        /// <summary>
        /// Assigning a value replaces Type with a custom struc type named after the id. The value
        /// must be non-null because its Name is read at once.
        /// </summary>
        internal Id Id
        {
            get
            {
                return id;
            }

            set
            {
                id = value;
                Type = new CustomDataType(id.Name, KnownCustomTypes.Struc);
            }
        }

        /// <summary>
        /// Same list as Items, exposed as the contract's member interface type.
        /// </summary>
        public IEnumerable<IKrlStrucMember> Members => items;

        /// <summary>
        /// Empty string while no Id has been set.
        /// </summary>
        public string Name => Id != null ? Id.Name : string.Empty;

        /// <summary>
        /// Returns the first group whose Contains accepts the name. member is null and the result
        /// is false when none does.
        /// </summary>
        public bool TryGetMember(string memberName, out StrucMember member)
        {
            member = Items.FirstOrDefault(i => i.Contains(memberName));
            return member != null;
        }
        
        /// <summary>
        /// Yields the Id first and then each group in order, so a struc with two groups yields
        /// three nodes.
        /// </summary>
        public IEnumerable<IKrlNode> GetElements()
        {
            yield return Id;
            foreach (StrucMember member in Items)
            {
                yield return member;
            }
        }

        public IEnumerable<StrucMember> Items => items;

        public int NameColumn { get; internal set; }

        /// <summary>
        /// Finds the group declaring memberName, comparing names case-insensitively in the current
        /// culture. For POS, this["s"] returns the Int group holding S and T. A missing name throws
        /// KeyNotFoundException instead of returning null.
        /// </summary>
        public StrucMember this[string memberName]
        {
            get
            {
                foreach (StrucMember member in Items)
                {
                    if (member.Items.Any(item => item.Name.Equals(memberName, StringComparison.CurrentCultureIgnoreCase)))
                    {
                        return member;
                    }
                }

                throw new KeyNotFoundException("A struc member with the name " + memberName + " was not found");
            }
        }

        /// <summary>
        /// Builds a new global predefined structure from its name, or returns null for any other
        /// name. The member Ids are created once up front and shared among the groups of the one
        /// structure; POS, for example, gets a Real group X, Y, Z, A, B, C and an Int group S, T.
        /// The struc's own Id is created without the module, while each group receives it.
        /// </summary>
        public static Struc FromName(string name, Module module = null)
        {
            Id x = new Id("X", module);
            Id y = new Id("Y", module);
            Id z = new Id("Z", module);
            Id a = new Id("A", module);
            Id b = new Id("B", module);
            Id c = new Id("C", module);
            Id a1 = new Id("A1", module);
            Id a2 = new Id("A2", module);
            Id a3 = new Id("A3", module);
            Id a4 = new Id("A4", module);
            Id a5 = new Id("A5", module);
            Id a6 = new Id("A6", module);
            Id e1 = new Id("E1", module);
            Id e2 = new Id("E2", module);
            Id e3 = new Id("E3", module);
            Id e4 = new Id("E4", module);
            Id e5 = new Id("E5", module);
            Id e6 = new Id("E6", module);
            Id nameId = new Id("NAME", module);
            Id snr = new Id("SNR", module);
            Id flag = new Id("INT_FLAG", module);
            Id s = new Id("S", module);
            Id t = new Id("T", module);

            // Upper-casing makes 'frame' and 'Frame' match. A null name throws here.
            switch (name.ToUpper())
            {
                case "FRAME":
                    Struc frame = new Struc()
                    {
                        Id = new Id("FRAME"),
                        Global = true,
                        Module = module
                    };
                    frame.AddMember(new StrucMember(BaseDataType.Real, new[] { x, y, z, a, b, c }) { Module = module });
                    return frame;
                case "AXIS":
                    Struc axis = new Struc()
                    {
                        Id = new Id("AXIS"),
                        Global = true,
                        Module = module
                    };
                    axis.AddMember(new StrucMember(BaseDataType.Real, new[] { a1, a2, a3, a4, a5, a6 }) { Module = module });
                    return axis;
                case "E3AXIS":
                    Struc e3Axis = new Struc()
                    {
                        Id = new Id("E3AXIS"),
                        Global = true,
                        Module = module
                    };
                    // Six Real axes A1 to A6 followed by three Real external axes E1 to E3, all in
                    // one group.
                    e3Axis.AddMember(new StrucMember(BaseDataType.Real, new[] { a1, a2, a3, a4, a5, a6, e1, e2, e3 }) { Module = module });
                    return e3Axis;
                case "E6AXIS":
                    Struc e6Axis = new Struc()
                    {
                        Id = new Id("E6AXIS"),
                        Global = true,
                        Module = module
                    };
                    e6Axis.AddMember(new StrucMember(BaseDataType.Real, new[] { a1, a2, a3, a4, a5, a6, e1, e2, e3, e4, e5, e6 }) { Module = module });
                    return e6Axis;
                case "POS":
                    Struc pos = new Struc()
                    {
                        Id = new Id("POS"),
                        Global = true,
                        Module = module
                    };
                    pos.AddMember(new StrucMember(BaseDataType.Real, new[] { x, y, z, a, b, c }) { Module = module });
                    pos.AddMember(new StrucMember(BaseDataType.Int, new[] { s, t }) { Module = module });
                    return pos;
                case "E3POS":
                    Struc e3Pos = new Struc()
                    {
                        Id = new Id("E3POS"),
                        Global = true,
                        Module = module
                    };
                    e3Pos.AddMember(new StrucMember(BaseDataType.Real, new[] { x, y, z, a, b, c }) { Module = module });
                    e3Pos.AddMember(new StrucMember(BaseDataType.Int, new[] { s, t }) { Module = module });
                    // E3POS is POS plus a third Real group holding E1 to E3; E6POS below extends
                    // it to E6.
                    e3Pos.AddMember(new StrucMember(BaseDataType.Real, new[] { e1, e2, e3 }) { Module = module });
                    return e3Pos;
                case "E6POS":
                    Struc e6Pos = new Struc()
                    {
                        Id = new Id("E6POS"),
                        Global = true,
                        Module = module
                    };
                    e6Pos.AddMember(new StrucMember(BaseDataType.Real, new[] { x, y, z, a, b, c }) { Module = module });
                    e6Pos.AddMember(new StrucMember(BaseDataType.Int, new[] { s, t }) { Module = module });
                    e6Pos.AddMember(new StrucMember(BaseDataType.Real, new[] { e1, e2, e3, e4, e5, e6 }) { Module = module });
                    return e6Pos;
                case "CALL_STACK":
                    Struc callStackModule = new Struc()
                    {
                        Id = new Id("CALL_STACK"),
                        Global = true,
                        Module = module
                    };
                    // NAME is a 100-character array, SNR an Int and INT_FLAG a Bool, each in its
                    // own group.
                    callStackModule.AddMember(new StrucMember(new ArrayOf(BaseDataType.Char, 100), new[] { nameId }) { Module = module });
                    callStackModule.AddMember(new StrucMember(BaseDataType.Int, new[] { snr }) { Module = module });
                    callStackModule.AddMember(new StrucMember(BaseDataType.Bool, new[] { flag }) { Module = module });
                    return callStackModule;
            }

            // Unknown names give null instead of throwing, unlike the indexer.
            return null;
        }

        /// <summary>
        /// Returns the predefined structure for a geometric or call-stack base type, with Type set
        /// to the given base type. Any other base type gives null.
        /// </summary>
        public static Struc FromType(BaseDataType type, Module module = null)
        {
            switch (type.Type)
            {
                case BaseTypeEnum.Frame:
                case BaseTypeEnum.Axis:
                case BaseTypeEnum.E3Axis:
                case BaseTypeEnum.E6Axis:
                case BaseTypeEnum.Pos:
                case BaseTypeEnum.E3Pos:
                case BaseTypeEnum.E6Pos:
                case BaseTypeEnum.CallStack:
                    // This relies on the enum member names matching the FromName cases once
                    // upper-cased, e.g. E6Pos becomes "E6POS"; CallStack is mapped to "CALL_STACK".
                    // Type is set after FromName because the Id setter inside FromName overwrote
                    // it.
                    var prototype = FromName(type.Type == BaseTypeEnum.CallStack ? "CALL_STACK" : type.Type.ToString());
                    prototype.Type = type;
                    return prototype;
            }

            return null;
        }

        /// <summary>
        /// Appends without checking for duplicate names and returns the same instance, so the
        /// caller can keep or configure it.
        /// </summary>
        public StrucMember AddMember(StrucMember structMember)
        {
            items.Add(structMember);
            return structMember;
        }

        /// <summary>
        /// True when any group's Contains accepts the name; this is the same test TryGetMember
        /// uses.
        /// </summary>
        public bool Contains(string memberName)
        {
            return Items.Any(strucItem => strucItem.Contains(memberName));
        }

        /// <summary>
        /// Returns the declared type of the first group naming memberName, case-insensitively in
        /// the current culture. For POS, 'x' gives Real and 'T' gives Int. Returns null when the
        /// name is absent.
        /// </summary>
        public DataType GetMemberType(string memberName)
        {
            foreach (StrucMember strucMember in Items)
            {
                if (strucMember.Items.Any(item => item.Name.Equals(memberName, StringComparison.CurrentCultureIgnoreCase)))
                {
                    return strucMember.Type;
                }
            }

            return null;
        }

        /// <summary>
        /// An aggregate is assignable when each of its component names appears among the struc's
        /// member names, compared case-insensitively in the invariant culture. Members it leaves
        /// out do not matter, and an aggregate with no components is accepted. For POS, {X 1, S 2}
        /// is assignable and {X 1, W 2} is not.
        /// </summary>
        public bool IsAssignableFrom(IKrlAggregate aggregate)
        {
            foreach (AggregateComponent component in aggregate.Components)
            {
                // The inner break leaves the name loop once a match is found, and the check after
                // it leaves the group loop.
                bool found = false;
                foreach (StrucMember s in Items)
                {
                    foreach (Id i in s.Items)
                    {
                        if (i.Name.Equals(component.IdReference.Name, StringComparison.InvariantCultureIgnoreCase))
                        {
                            found = true;
                            break;
                        }
                    }

                    if (found)
                    {
                        break;
                    }
                }

                if (found)
                {
                    continue;
                }

                // The first component with no matching member name ends the check.
                return false;
            }

            return true;
        }

        /// <summary>
        /// List.Remove uses default equality and does nothing when the group is not in the list.
        /// </summary>
        public void RemoveMember(StrucMember member)
        {
            items.Remove(member);
        }
    }
}
