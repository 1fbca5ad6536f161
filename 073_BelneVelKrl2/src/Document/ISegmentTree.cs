/*
 * Adds and removes TextSegment items and refreshes a segment's augmented data.
 */
namespace BelneVel.Krl2.Document
{
    internal interface ISegmentTree
    {
        void Add(TextSegment s);

        void Remove(TextSegment s);

        void UpdateAugmentedData(TextSegment s);
    }
}
