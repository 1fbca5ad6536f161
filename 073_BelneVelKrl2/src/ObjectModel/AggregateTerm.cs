/*
 * Wraps a constant aggregate as an expression term. KRL output and end column are forwarded to
 * that aggregate. The data type comes either from the struct declaration the aggregate resolves to
 * or from a type the caller expects.
 */
using System;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.Serialization;

namespace BelneVel.Krl2.ObjectModel
{
    public class AggregateTerm : KrlElement, IKrlTerm
    {
        #region IKrlNode Members

        public override string ToKrl(Version version, IndentationManager indentationManager)
        {
            return ConstantAggregate.ToKrl(version, indentationManager);
        }

        public override int EndColumn
        {
            get
            {
                return ConstantAggregate.EndColumn;
            }
        }

        #endregion IKrlNode Members

        #region IKrlTerm Members

        public KrlElement GetValue()
        {
            return ConstantAggregate;
        }

        public DataType GetDataType()
        {
            // The aggregate's struct declaration is looked up only when the term belongs to a
            // module. Without a module, or without a resolvable declaration, the type stays
            // Unknown.
            if (HasModule)
            {
                var structDecl = ConstantAggregate.Value.GetStrucDeclaration();
                if (structDecl != null)
                {
                    return structDecl.Type;
                }
            }
            return DataType.Unknown;
        }

        public DataType GetDataType(DataType expectedType)
        {
            if (ConstantAggregate != null)
            {
                // With no expected type there is nothing to match the untyped aggregate against,
                // so the result is Unknown rather than a guess.
                if ((expectedType == null) || expectedType.Equals(DataType.Unknown))
                {
                    return DataType.Unknown;
                }
                else
                {
                    // A compatible expected type is adopted as is, while an incompatible one
                    // yields Unknown rather than the expected type.
                    if (expectedType.IsAssignableFrom(ConstantAggregate))
                    {
                        return expectedType;
                    }
                    else
                    {
                        return DataType.Unknown;
                    }
                }
            }

            // Without an aggregate, the parameterless overload decides the type.
            return GetDataType();
        }

        #endregion IKrlTerm Members



        public ConstantAggregate ConstantAggregate { get; internal set; }
    }
}
