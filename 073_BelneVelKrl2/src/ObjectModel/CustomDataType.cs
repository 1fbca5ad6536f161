/*
 * Describes a user-declared KRL type by its name and by its kind in KnownCustomTypes, and decides
 * whether constants and expressions can be assigned to it. Two types are equal when they have the
 * same kind, the same name ignoring case, and the same model of the owning module. Unknown types
 * accept nothing, enums check their visible declaration, and every other kind is checked as a
 * structure whose members must cover an aggregate's components.
 */
using System;
using System.Linq;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Core;

namespace BelneVel.Krl2.ObjectModel
{
    public class CustomDataType : DataType, IKrlCustomDataType
    {
        public CustomDataType()
        {

        }

        public CustomDataType(string name)
        {
            Name = name;
        }

        public CustomDataType(string typeName, KnownCustomTypes customType)
        {
            Name = typeName;
            Type = customType;
        }

        public string Name { get; set; }

        public KnownCustomTypes Type { get; internal set; }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            // Only the exact CustomDataType class can be equal, so any subclass or other
            // IKrlDataType is rejected here.
            if (obj.GetType() != typeof(CustomDataType))
                return false;
            return Equals((CustomDataType)obj);
        }

        public override object Clone()
        {
            return new CustomDataType(Name, Type) { Line = Line, Column = Column, ParsedToLine = ParsedToLine, EndColumn = EndColumn };
        }

        public override int GetHashCode()
        {
            // Only Type and Name are hashed. The name is hashed without case, matching Equals.
            return ((int)Type * 397) ^ (Name != null ? StringComparer.InvariantCultureIgnoreCase.GetHashCode(Name) : 0);
        }

        public override string GetName()
        {
            return Name;
        }

        public override bool IsAssignableFrom(IKrlConstant constant)
        {
            switch (Type)
            {
                case KnownCustomTypes.Unknown:
                    return false;
                case KnownCustomTypes.Enum:
                    return IsEnumAssignableFrom(constant);
                // Every kind other than Unknown and Enum, Struc included, goes through the
                // structure check.
                default:
                    return IsStructAssignableFrom(constant);
            }
        }

        public override bool IsAssignableFrom(IKrlExpression expression)
        {
            // The result is false when this type has no module or model, or when the expression
            // has no module.
            if (!HasModule || !Module.HasModel || !expression.HasModule)
                return false;
            // An enumeration constant is accepted when some enum type of this name in the model's
            // type cache matches a declaration visible from the expression that lists the value.
            // Otherwise the check falls through to the resulting type.
            if (expression.TryGetConstantEnumeration(out string value))
            {
                var enumDeclarations = Module.Model.TypeCache.GetTypes(Name, KnownCustomTypes.Enum);
                foreach (CustomDataType customDataType in enumDeclarations)
                {
                    foreach (IKrlEnumDeclaration enumDeclaration in expression.GetVisibleEnumDeclarations())
                    {
                        if (!enumDeclaration.Type.Equals(customDataType))
                            continue;
                        if (enumDeclaration.Contains(value))
                            return true;
                    }
                }
            }
            IKrlDataType resultingType = expression.GetResultingType();
            // This calls Equals(object), so the resulting type must be a CustomDataType of the
            // same kind, name and model.
            return Equals(resultingType);
        }

        public override bool IsUnknown()
        {
            return Type == KnownCustomTypes.Unknown;
        }

        public override bool IsStruc()
        {
            return Type == KnownCustomTypes.Struc;
        }

        public override bool IsEnum()
        {
            return Type == KnownCustomTypes.Enum;
        }

        public override string ToKrl(IFormatterContext context)
        {
            return Name;
        }

        public override string ToString()
        {
            return $"{Name} ({Type})";
        }

        private bool Equals(CustomDataType other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            return Equals(other.Type, Type) && other.Name.Equals(Name, StringComparison.InvariantCultureIgnoreCase) && Equals(Module?.Model, other.Module?.Model);
        }

        private IKrlEnumDeclaration GetEnumeration()
        {
            if (!HasModule)
                return null;
            // The result is cached through the model. The nearest enclosing DeclarationList is
            // searched first, then the enclosing Function, and the result is null if neither finds
            // a declaration.
            return this.GetOrAddCachedValueFromModel("GetEnumeration", () =>
            {
                DeclarationList declarationList = this.GetParent<DeclarationList>();
                if (declarationList != null)
                    return declarationList.GetVisibleEnumDeclaration(Name);
                Function declarationParent = this.GetParent<Function>();
                return declarationParent?.GetVisibleEnumDeclaration(Name);
            });
        }

        private bool IsEnumAssignableFrom(IKrlConstant constant)
        {
            if (!(constant is ConstantEnum constantEnum))
                return false;
            IKrlEnumDeclaration enumeration = GetEnumeration();
            // A ConstantEnum is accepted only if a visible enum declaration of this name exists
            // and contains its value.
            return enumeration != null && enumeration.Contains(constantEnum.Value);
        }

        private bool IsStructAssignableFrom(IKrlConstant constant)
        {
            if (!(constant is ConstantAggregate constantAggregate))
                return false;
            IKrlStrucDeclaration struc = constant.GetVisibleStrucDeclaration(Name);
            if (struc == null)
                return false;

            // Each component must name some struc member, compared ignoring case. Members missing
            // from the aggregate are allowed, and an empty aggregate passes. For example, {X 1, Q
            // 2} against a struc declaring X and Y fails on Q.
            foreach (var component in constantAggregate.Value.Components)
            {
                bool valueFound = false;

                foreach (var declaration in struc.Members)
                {
                    foreach (var identifier in declaration.Identifiers)
                    {
                        if (identifier.Name.Equals(component.IdReference.Name, StringComparison.InvariantCultureIgnoreCase))
                        {
                            valueFound = true;
                            break;
                        }
                    }

                    if (valueFound)
                        break;
                }
                if (!valueFound)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// A shared instance built with the name-only constructor, so its Type is left at the
        /// enum's default.
        /// </summary>
        public static DataType InvalidStrucMember { get; } = new CustomDataType("InvalidStrucMember");
    }
}
