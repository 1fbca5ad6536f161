/*
 * Picks the brush for a diff line in the left pane from the DiffEditor's Header, Deleted, Changed
 * and Added brushes. Each brush is copied with the converter's opacity, then cached per diff type
 * for this converter instance. Once a type is cached, later changes to the editor's brush
 * properties are not seen by this instance.
 */
using System.Collections.Generic;
using System.Windows.Media;
using BelneVel.Diff.ContextMerge.Files.Comparer;

namespace BelneVel.Diff.ContextMerge.Files.Views.Converters
{
    public class LeftColorConverter : DiffColorConveter
    {
        /// <summary>
        /// Keyed by diff type. It fills on first use and never clears.
        /// </summary>
        private readonly Dictionary<TextLineDiffType, Brush> brushDic;

        public LeftColorConverter()
        {
            this.brushDic = new Dictionary<TextLineDiffType, Brush>();
        }

        protected override Brush GetBrush(DiffEditor diffEditor, TextLineDiffType type)
        {
            Brush brush;
            if (!this.brushDic.TryGetValue(type, out brush))
            {
                // The only types handled are Header, Deleted, Changed and Inserted. For any other
                // type, such as Identical, the brush stays null and that null is cached as well.
                switch (type)
                {
                    case TextLineDiffType.Header:
                        brush = this.TransformBrush(diffEditor.HeaderBrush);
                        break;
                    case TextLineDiffType.Deleted:
                        brush = this.TransformBrush(diffEditor.DeletedBrush);
                        break;
                    case TextLineDiffType.Changed:
                        brush = this.TransformBrush(diffEditor.ChangedBrush);
                        break;
                    case TextLineDiffType.Inserted:
                        // Inserted lines use the editor's AddedBrush.
                        brush = this.TransformBrush(diffEditor.AddedBrush);
                        break;
                }
                this.brushDic.Add(type, brush);
            }
            return brush;
        }
    }
}
