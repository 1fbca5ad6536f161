/*
 * Places a comment token into the model. In Src and Dat it becomes a file part. In a parent End it
 * becomes that End's comment text.
 */
using Antlr.Runtime.Tree;
using System.Linq;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerComment : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            var src = parent as Src;
            if (src != null)
            {
                // The file part is built from the token by
                // ModelTransformerNewline.GetItemFromTree, which returns one of the listed
                // FilePart types.
                var filePart = ModelTransformerNewline.GetItemFromTree<FilePart, FilePartFold, FilePartFoldEnd, FilePartComment>(tree);
                var lastItem = src.LastOrDefault();
                // A comment on the same line as the last function's End is also stored on that
                // End. The first character of the token text is dropped.
                if (lastItem is Function fct && fct.End != null && fct.EndLine == tree.Line)
                {
                    fct.End.Comment = NormalizeComment(tree.Text.Substring(1));
                }
                // The file part is skipped when the last item was already parsed up to this line,
                // so a trailing comment is not added a second time as its own line.
                if (lastItem == null || lastItem.ParsedToLine != tree.Line)
                    src.Add(filePart);
                return null;
            }

            var datFileParent = parent as Dat;
            if (datFileParent != null)
            {
                var filePart = ModelTransformerNewline.GetItemFromTree<FilePart, FilePartFold, FilePartFoldEnd, FilePartComment>(tree);
                var lastDatFilePart = datFileParent.LastOrDefault();
                // This uses the same same-line check as Src, without the function End handling.
                if (lastDatFilePart == null || lastDatFilePart.ParsedToLine != tree.Line)
                    datFileParent.Add(filePart);
                return null;
            }

            var end = parent as End;
            if (end != null)
            {
                end.Comment = NormalizeComment(tree.Text.Substring(1));
                return null;
            }

            return base.Transform(tree, parent);
        }
    }
}
