using System.Globalization;
using Antlr.Runtime.Tree;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ErrorHandling;
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    /// <summary>
    /// Transform the internal krl structs.
    /// </summary>
    internal class ModelTransformerInternalStrucs : BaseModelTransformer
    {
        /// <summary>
        /// Search internal datatypes in the tree.
        /// </summary>
        /// <param name="tree">The current tree.</param>
        /// <param name="parent">The parent of the interal struc.</param>
        /// <returns>The new datatype.</returns>
        public override object Transform(CommonTree tree, object parent)
        {
            IDataTypedItemInternal datatyped = parent as IDataTypedItemInternal;

            if (datatyped != null)
            {
                datatyped.SetType(this.GetDataTypeFormInternalStructs(tree));
                return datatyped.Type;
            }
            return base.Transform(tree, parent);
        }

        /// <summary>
        /// Gets the data type form internal structs.
        /// </summary>
        /// <param name="tree">The tree to get the type from.</param>
        /// <returns>A new datatype instance.</returns>
        private DataType GetDataTypeFormInternalStructs(CommonTree tree)
        {
            // Matching is case-insensitive, so "FRAME" and "Frame" both map to the frame type.
            string text = tree.Text.ToLowerInvariant();

            switch (text)
            {
                    case "frame":
                        return new BaseDataType(BaseTypeEnum.Frame);
                    case "e6axis":
                        return new BaseDataType(BaseTypeEnum.E6Axis);
                    case "e6pos":
                        return new BaseDataType(BaseTypeEnum.E6Pos);
                    case "e3axis":
                        return new BaseDataType(BaseTypeEnum.E3Axis);
                    case "e3pos":
                        return new BaseDataType(BaseTypeEnum.E3Pos);
                    case "pos":
                        return new BaseDataType(BaseTypeEnum.Pos);
                    case "axis":
                        return new BaseDataType(BaseTypeEnum.Axis);
                    case "call_stack":
                        return new BaseDataType(BaseTypeEnum.Call_Stack);
                    // FDAT and PDAT are not base types but predefined structures, modelled as
                    // custom struc types with fixed upper-case names.
                    case "fdat":
                        return new CustomDataType("FDAT", KnownCustomTypes.Struc);
                    case "pdat":
                        return new CustomDataType("PDAT", KnownCustomTypes.Struc);
                    default:
                        // The original spelling from the source is reported, not the lower-cased
                        // text.
                        string message = "There was an unknown internal struc: " + tree.Text + this.GetPositionString(tree);
                        this.ErrorStrategy.ReportError(ErrorSource.Transformer, this.File, new ModelTransformerException(this.File,message));
                        // Unknown names yield null, so the caller's type is set to null after the
                        // error is reported.
                        return null;
                }
        }

        /// <summary>
        ///     Gets the file position as string.
        /// </summary>
        /// <param name="tree">The current tree.</param>
        /// <returns>A formatted position string.</returns>
        private string GetPositionString(CommonTree tree)
        {
            // The column is shifted by one because the tree column is zero-based; a token at the
            // start of a line reports column 1.
            return string.Format(CultureInfo.InvariantCulture, " at line {0},{1} of file {2}", tree.Line, tree.CharPositionInLine + 1, this.File);
        }
    }
}
