/*
 * Models a KRL STRUC declaration: a name Id plus member groups, where each group shares one data
 * type across one or more identifiers. It renders the declaration, looks up members by identifier,
 * and checks whether an aggregate's component names all exist in the structure. It builds its
 * CustomDataType lazily from the Id. A static factory builds the built-in FRAME, AXIS, POS, E3/E6
 * and CALL_STACK structures, and it caches them by name when no module is given.
 */
namespace BelneVel.Krl2.ObjectModel
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using Annotations;
    using Contracts;
    using Core;
    using Interfaces;

    class StrucDeclaration : DeclarationWithModifiers, IKrlStrucDeclaration, IDataTypedItem, IMultiElementLine
    {
        /// <summary>
        /// This cache is shared by all instances, and its keys are case-insensitive. It holds only
        /// the declarations built without a module. Callers get the same instance, so a change such
        /// as the Type assignment in FromType is seen by all of them.
        /// </summary>
        private static readonly Dictionary<string, StrucDeclaration> structCache = new Dictionary<string, StrucDeclaration>(StringComparer.InvariantCultureIgnoreCase);
        /// <summary>
        /// Each entry is one typed group. For example, POS holds a REAL group X, Y, Z, A, B, C and
        /// an INT group S, T.
        /// </summary>
        private readonly List<StrucMember> items;
        
        private Id id;
        private IKrlDataType type;

        public StrucDeclaration()
        {
            this.items = new List<StrucMember>();
        }

        public override object Clone()
        {
            // The position is copied directly, while the Id and the modifiers go through
            // CloneProperty. Setting Id clears the cached type, so the clone builds its own type
            // when it is first read.
            var clone = new StrucDeclaration
                            {
                              Line = Line,
                              Column = Column,
                              ParsedToLine = ParsedToLine,
                              EndColumn = this.EndColumn
                            };

            clone.Id = this.CloneProperty(clone, x => x.Id);
            clone.GlobalModifier = this.CloneProperty(clone, x => x.GlobalModifier);
            clone.ConstantModifier = this.CloneProperty(clone, x => x.ConstantModifier);

            foreach (var m in this.Items)
            {
                clone.AddMember((StrucMember)m.Clone());
            }

            return clone;
        }

        public IKrlDataType Type
        {
            get
            {
                // The type is built from the Id on first read. Setting it to null forces a rebuild
                // on the next read.
                return this.type ?? (this.type = CreateType());
            }

            set
            {
                this.type = value;
            }
        }

        public IKrlIdentifier Identifier
        {
            get { return this.Id; }
        }

        public IEnumerable<IKrlIdentifierReference> GetReferences()
        {
            return this.FindReferences(this.Name);
        }

        public override string ToKrl(IFormatterContext context)
        {
            var builder = new StringBuilder();

            // GLOBAL is written only when a global modifier exists. The struc name and member
            // texts follow, with no indentation.
            if (this.GlobalModifier != null)
            {
                builder.Append("GLOBAL ");
            }

            builder.Append("STRUC ");
            builder.Append(this.Name);
            builder.Append(" ");

            // The flag puts ", " only between members. Member texts m1 and m2 therefore give
            // "STRUC NAME m1, m2".
            bool isFirst = true;

            foreach (var i in this.Items)
            {
                if (isFirst)
                {
                    isFirst = false;
                }
                else
                {
                    builder.Append(", ");
                }

                builder.Append(i.ToKrl(context));
            }

            this.AppendCommentIfExisting(builder);
            return builder.ToString();
        }

        public IEnumerable<IKrlStrucMember> Members
        {
            get { return this.items; }
        }

        public string Name
        {
            get
            {
                // A declaration without an Id has an empty name.
                return this.Id == null ? String.Empty : this.Id.Name;
            }
        }

        public bool TryGetMember(string memberName, out IKrlStrucMember member)
        {
            // The result is the whole member group whose identifiers include memberName, not a
            // single identifier.
            member = this.Items.FirstOrDefault(i => i.Contains(memberName));
            return member != null;
        }

        public IKrlStrucMember this[string memberName]
        {
            get
            {
                foreach (var structItem in this.Items)
                {
                    // Names are compared case-insensitively under the current culture. If no group
                    // has the name, a KeyNotFoundException is thrown.
                    if (structItem.Items.Any(item => item.Name.Equals(memberName, StringComparison.CurrentCultureIgnoreCase)))
                    {
                        return structItem;
                    }
                }

                throw new KeyNotFoundException("A struc member with the name " + memberName + " was not found");
            }
        }

        public bool Contains(string memberName)
        {
            return this.Items.Any(strucItem => strucItem.Contains(memberName));
        }

        public override void AcceptVisitor([NotNull] IStatementVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }

            visitor.VisitStructDeclaration(this);
        }

        /// <summary>
        /// Returns true only if every component name in the aggregate matches some member
        /// identifier, compared case-insensitively under the invariant culture. Types are not
        /// compared, struc fields the aggregate leaves out are allowed, and an empty aggregate is
        /// always accepted. For example, against FRAME, {X 1, Y 2} gives true and {X 1, Q 2} gives
        /// false.
        /// </summary>
        public bool IsAssignableFrom(IKrlAggregate aggregate)
        {
            foreach (var component in aggregate.Components)
            {
                bool weFoundTheComponent = false;

                foreach (var strucMember in this.Items)
                {
                    foreach (var item in strucMember.Items)
                    {
                        if (item.Name.Equals(component.Id.Name, StringComparison.InvariantCultureIgnoreCase))
                        {
                            weFoundTheComponent = true;
                            break;
                        }
                    }

                    // Once a component is found in the inner loop, this also leaves the member
                    // loop.
                    if (weFoundTheComponent)
                    {
                        break;
                    }
                }

                if (!weFoundTheComponent)
                {
                    return false;
                }
            }

            return true;
        }

        public IEnumerable<IKrlNode> GetElements()
        {
            // The Id comes first, followed by each member group in declaration order. The Id may
            // be null.
            yield return this.Id;
            
            foreach (var item in this.Items)
            {
                yield return item;
            }
        }

        public IEnumerable<StrucMember> Items
        {
            get { return this.items; }
        }

        public int NameColumn { get; internal set; }

        internal int Count
        {
            get
            {
                return this.items.Count;
            }
        }

        internal Id Id
        {
            get
            {
                return this.id;
            }

            set
            {
                this.id = value;
                // Changing the Id drops the cached type so that it is rebuilt with the new name.
                this.Type = null;
            }
        }

        public static StrucDeclaration FromName(string name, Module module = null)
        {
            // With no module, each name is built once and then served from the shared cache. An
            // unknown name stores null, so later calls also return null. With a module, a new
            // declaration is built on every call.
            if (module == null)
            {
                StrucDeclaration cachedStruct;
                if (!structCache.TryGetValue(name, out cachedStruct))
                {
                    cachedStruct = CreateFromName(name, null);
                    structCache[name] = cachedStruct;
                }

                return cachedStruct;
            }

            return CreateFromName(name, module);
        }

        public static IKrlStrucDeclaration FromType(BaseDataType type, Module module = null)
        {
            // Only enum values from Frame to E6Axis, inclusive by their declared order, are
            // accepted. Any other value returns null.
            if (type.Type >= BaseTypeEnum.Frame && type.Type <= BaseTypeEnum.E6Axis)
            {
                var declaration = FromName(type.Type.ToString(), module);
                // The declaration's type is replaced by the given base type. When no module is
                // given, this changes the cached instance.
                declaration.Type = type;
                return declaration;
            }

            return null;
        }

        public StrucMember AddMember(StrucMember structMember)
        {
            // No duplicate check is made, and the member is appended after any existing groups.
            this.items.Add(structMember);
            return structMember;
        }

        public void RemoveMember(StrucMember member)
        {
            this.items.Remove(member);
        }

        internal static IEnumerable<IKrlStrucDeclaration> GetBaseTypesStructs(IKrlModule ownerModule)
        {
            // The module may be null, in which case the shared cached declarations are returned.
            // One entry is yielded per listed base type, eight in all, and an entry is null when
            // FromType rejects its type.
            var module = ownerModule.AsModuleAllowNull();

            yield return StrucDeclaration.FromType(BaseDataType.Frame, module);
            yield return StrucDeclaration.FromType(BaseDataType.Pos, module);
            yield return StrucDeclaration.FromType(BaseDataType.E3Pos, module);
            yield return StrucDeclaration.FromType(BaseDataType.E6Pos, module);
            yield return StrucDeclaration.FromType(BaseDataType.Axis, module);
            yield return StrucDeclaration.FromType(BaseDataType.E3Axis, module);
            yield return StrucDeclaration.FromType(BaseDataType.E6Axis, module);
            yield return StrucDeclaration.FromType(BaseDataType.CallStack, module);
        }

        internal static bool IsBaseType(string name)
        {
            // The check is case-insensitive because of ToLower, and it covers the same eight names
            // that CreateFromName can build.
            switch (name.ToLower())
            {
                case "axis":
                case "e3axis":
                case "e6axis":
                case "e3pos":
                case "e6pos":
                case "frame":
                case "pos":
                case "call_stack":
                    return true;
                default:
                    return false;
            }
        }

        internal void RemoveIdentifier(string identifier)
        {
            // Nothing happens when no group holds the identifier. A group that loses its last
            // identifier is removed entirely.
            var member = this.Items.FirstOrDefault(i => i.Contains(identifier));
            if (member == null)
            {
                return;
            }

            member.RemoveIdentifier(identifier);
            if (member.IdentifierCount == 0)
            {
                this.RemoveMember(member);
            }
        }

        private static StrucDeclaration CreateFromName(string name, Module module)
        {
            // New Id objects are made on each call, so built declarations never share Ids with
            // each other.
            var x = new Id("X", module);
            var y = new Id("Y", module);
            var z = new Id("Z", module);
            var a = new Id("A", module);
            var b = new Id("B", module);
            var c = new Id("C", module);
            var a1 = new Id("A1", module);
            var a2 = new Id("A2", module);
            var a3 = new Id("A3", module);
            var a4 = new Id("A4", module);
            var a5 = new Id("A5", module);
            var a6 = new Id("A6", module);
            var e1 = new Id("E1", module);
            var e2 = new Id("E2", module);
            var e3 = new Id("E3", module);
            var e4 = new Id("E4", module);
            var e5 = new Id("E5", module);
            var e6 = new Id("E6", module);
            var nameId = new Id("NAME", module);
            var snr = new Id("SNR", module);
            var flag = new Id("INT_FLAG", module);
            var s = new Id("S", module);
            var t = new Id("T", module);

            // Matching is case-insensitive because of ToUpper. An unknown name returns null, and
            // every structure built here is marked global.
            switch (name.ToUpper())
            {
                case "FRAME":
                    var frame = new StrucDeclaration { Id = new Id("FRAME"), Module = module };
                    frame.MakeGlobal(true);
                    frame.AddMember(new StrucMember(BaseDataType.Real, new[] { x, y, z, a, b, c }) { Module = module });
                    return frame;

                case "AXIS":
                    var axis = new StrucDeclaration { Id = new Id("AXIS"), Module = module };
                    axis.MakeGlobal(true);
                    axis.AddMember(new StrucMember(BaseDataType.Real, new[] { a1, a2, a3, a4, a5, a6 }) { Module = module });
                    return axis;

                case "E3AXIS":
                    var e3Axis = new StrucDeclaration { Id = new Id("E3AXIS"), Module = module };
                    e3Axis.MakeGlobal(true);
                    e3Axis.AddMember(new StrucMember(BaseDataType.Real, new[] { a1, a2, a3, a4, a5, a6, e1, e2, e3 }) { Module = module });
                    return e3Axis;

                case "E6AXIS":
                    var e6Axis = new StrucDeclaration { Id = new Id("E6AXIS"), Module = module };
                    e6Axis.MakeGlobal(true);
                    e6Axis.AddMember(new StrucMember(BaseDataType.Real, new[] { a1, a2, a3, a4, a5, a6, e1, e2, e3, e4, e5, e6 }) { Module = module });
                    return e6Axis;

                case "POS":
                    var pos = new StrucDeclaration { Id = new Id("POS"), Module = module };
                    pos.MakeGlobal(true);
                    pos.AddMember(new StrucMember(BaseDataType.Real, new[] { x, y, z, a, b, c }) { Module = module });
                    pos.AddMember(new StrucMember(BaseDataType.Int, new[] { s, t }) { Module = module });
                    return pos;

                case "E3POS":
                    var e3Pos = new StrucDeclaration { Id = new Id("E3POS"), Module = module };
                    e3Pos.MakeGlobal(true);
                    e3Pos.AddMember(new StrucMember(BaseDataType.Real, new[] { x, y, z, a, b, c }) { Module = module });
                    e3Pos.AddMember(new StrucMember(BaseDataType.Int, new[] { s, t }) { Module = module });
                    e3Pos.AddMember(new StrucMember(BaseDataType.Real, new[] { e1, e2, e3 }) { Module = module });
                    return e3Pos;

                case "E6POS":
                    var e6Pos = new StrucDeclaration { Id = new Id("E6POS"), Module = module };
                    e6Pos.MakeGlobal(true);
                    e6Pos.AddMember(new StrucMember(BaseDataType.Real, new[] { x, y, z, a, b, c }) { Module = module });
                    e6Pos.AddMember(new StrucMember(BaseDataType.Int, new[] { s, t }) { Module = module });
                    e6Pos.AddMember(new StrucMember(BaseDataType.Real, new[] { e1, e2, e3, e4, e5, e6 }) { Module = module });
                    return e6Pos;

                case "CALL_STACK":
                    var callStack = new StrucDeclaration { Id = new Id("CALL_STACK"), Module = module };
                    callStack.MakeGlobal(true);
                    // NAME is a 100-element CHAR array. SNR is an INT, and INT_FLAG is a BOOL.
                    callStack.AddMember(new StrucMember(new ArrayOf(BaseDataType.Char, 100), new[] { nameId }) { Module = module });
                    callStack.AddMember(new StrucMember(BaseDataType.Int, new[] { snr }) { Module = module });
                    callStack.AddMember(new StrucMember(BaseDataType.Bool, new[] { flag }) { Module = module });
                    return callStack;

                default:
                    return null;
            }
        }

        private DataType CreateType()
        {
            // The type kind is Struc, and the name comes from the Id, which must therefore be set.
            // The type takes this declaration's module and position and uses the declaration as
            // its parent.
            var result = new CustomDataType(this.id.Name, KnownCustomTypes.Struc);
            result.Module = this.Module;
            result.Parent = this;
            result.Line = this.Line;
            result.Column = this.Column;
            result.EndColumn = this.EndColumn;
            return result;
        }
    }
}
