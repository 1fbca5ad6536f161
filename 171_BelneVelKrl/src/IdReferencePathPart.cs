/*
 * Represents one dotted member segment of an IdReference, with its own index list, written as
 * ".name[...]". The owning IdReference is fixed when the part is built. GetDataType starts from
 * the owner's resolved type and walks the owner's Path from the beginning. At each step it finds
 * the member in the current struc and moves into that member's struc type, until it reaches this
 * part. This part's Module must be set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BelneVel.Krl.Interfaces;

namespace BelneVel.Krl
{
    public class IdReferencePathPart : KrlElement
    {
        public IdReferencePathPart(IdReference idReference)
        {
            IdReference = idReference;
            Indices = new List<ExpressionArithmetic>();
        }

        public IdReferencePathPart(IdReference idReference, string name)
            : this(idReference)
        {
            Name = name;
        }

        /// <summary>
        /// The private setter ties the part to one owner for its whole life.
        /// </summary>
        public IdReference IdReference { get; private set; }

        /// <summary>
        /// A null entry is an empty slot, printed as nothing between commas.
        /// </summary>
        public List<ExpressionArithmetic> Indices { get; set; }

        public string Name { get; set; }

        public void AddIndex(int value)
        {
            var expressionArithmetic = new ExpressionArithmetic();
            expressionArithmetic.SetConstant(value);
            Indices.Add(expressionArithmetic);
        }

        public void AddIndex(string id)
        {
            var expressionArithmetic = new ExpressionArithmetic(new[] { new ExpressionArithmeticEntity(new ExpressionFactorId(new IdReference(id))) });
            Indices.Add(expressionArithmetic);
        }

        /// <summary>
        /// Zero becomes an empty slot, so AddIndices(0, 2) renders as "[,2]".
        /// </summary>
        public void AddIndices(params uint[] indices)
        {
            for (int length = 0; length < indices.GetLength(0); length++)
            {
                if (indices[length] == 0)
                {
                    Indices.Add(null);
                }
                else
                {
                    var expressionArithmetic = new ExpressionArithmetic();
                    expressionArithmetic.SetConstant(indices[length]);
                    Indices.Add(expressionArithmetic);
                }
            }
        }

        /// <summary>
        /// For Name "b" and Indices [null, 2], the output is ".b[,2]". Slots follow the same rules
        /// as IdReference.ToKrl.
        /// </summary>
        public override string ToKrl(Version version, Serialization.IndentationCounter indentationCounter)
        {
            var sb = new StringBuilder(".");
            sb.Append(Name);
            if (Indices.Count > 0)
            {
                bool isFirst = true;
                sb.Append("[");
                foreach (ExpressionArithmetic index in Indices)
                {
                    if (!isFirst)
                    {
                        sb.Append(",");
                    }
                    if (index != null)
                    {
                        if (!index.IsConstantInt() || index.GetConstantInt() > 0)
                        {
                            sb.Append(index.ToKrl(version, indentationCounter));
                        }
                    }
                    isFirst = false;
                }
                sb.Append("]");
            }
            return sb.ToString();
        }

        public DataType GetDataType()
        {
            // The owner's type name is the first struc to search. For example, if p is declared as
            // struc T, then for "p.pos.x" the walk starts in T.
            string idReferenceName = IdReference.GetDataType().GetName();
            Struc idReferenceStruc = Module.GetStruct(idReferenceName, SearchScope.Module);
            if (idReferenceStruc == null && Module.Model != null)
            {
                idReferenceStruc = Module.Model.GetStruct(idReferenceName);
            }

            // When the owner's type is not a known struc, no member can be resolved.
            if (idReferenceStruc == null)
            {
                return DataType.Unknown;
            }

            DataType resultStrucDataType = null;
            // Earlier parts are visited only to descend through nested strucs. For "p.pos.x", the
            // step for "pos" finds struc U, and the step for "x" returns its type.
            foreach (IdReferencePathPart pathPart in IdReference.Path)
            {
                // The result is reset at each step so that a missing member shows up as null.
                resultStrucDataType = null;
                foreach (StrucItem item in idReferenceStruc.Items)
                {
                    if (item.Items.FirstOrDefault(x => x.Name.Equals(pathPart.Name, StringComparison.InvariantCultureIgnoreCase)) != null)
                    {
                        if (item.Type is CustomDataType)
                        {
                            var customDataType = item.Type as CustomDataType;
                            // A custom type missing from the type cache leaves the result null,
                            // which gives InvalidStrucMember. item.Module.Model must be non-null.
                            if (item.Module.Model.TypCache.Contains(customDataType.Name) == false)
                            {
                                break;
                            }

                            var cachedItem = item.Module.Model.TypCache.GetType(customDataType.Name);
                            (item.Type as CustomDataType).Type = cachedItem.Type;
                            resultStrucDataType = item.Type;
                            break;
                        }

                        resultStrucDataType = item.Type;
                        break;
                    }
                }

                if (resultStrucDataType == null)
                {
                    return CustomDataType.InvalidStrucMember;
                }

                // Reference equality: the walk stops at this exact part object, not at a part with
                // the same name.
                if (pathPart == this)
                {
                    return resultStrucDataType;
                }

                // The member's type name becomes the struc searched for the next part.
                string resultDataTypeName = resultStrucDataType.GetName();

                idReferenceStruc = Module.GetStruct(resultDataTypeName, SearchScope.Module);
                if (idReferenceStruc == null)
                {
                    if (Module.Model == null)
                    {
                        // With no model to fall back on, a struc missing from the module throws
                        // instead of returning Unknown.
                        throw new InvalidOperationException(string.Format("Could not get struc for '{0}'.", resultDataTypeName));
                    }

                    idReferenceStruc = Module.Model.GetStruct(resultDataTypeName);
                    if (idReferenceStruc == null)
                    {
                        return DataType.Unknown;
                    }
                }
            }

            // Reached only when this part is not in its owner's Path.
            return DataType.Unknown;
        }
    }
}
