using ICSharpCode.AvalonEdit.Document;

namespace BelneVel.Editors.Controls
{
  /// <summary>
  /// Helper object to allow searching and highlighting of search terms in AvalonEdit.
  /// It allows also the limiting of the highlighting length to certain values
  /// </summary>
  internal class RichBaseSegment : ISegment
  {
    /// <summary>
    /// Creates an instance of RichBaseSegment.
    /// </summary>
    /// <param name="offset">The offset where the searched term was found</param>
    /// <param name="length">The length of the searched term, found in text</param>
    public RichBaseSegment(int offset, int length)
    {
      this.Offset = offset;
      this.Length = length;
    }

    /// <summary>
    /// Gets the offset in text where the searched term starts
    /// </summary>
    public int Offset { get; }

    /// <summary>
    /// Gets the length of the search term
    /// </summary>
    public int Length { get; }

    /// <summary>
    /// Gets the end of the search term (returns Offset + Length)
    /// </summary>
    public int EndOffset
    {
      get
      {
        // Exclusive end: offset 10 and length 4 give 14.
        return this.Offset + this.Length;
      }
    }

    /// <summary>
    /// Check, if this segment is disjoint to the specific new segment
    /// </summary>
    /// <param name="other">The search segment to test</param>
    /// <returns>True, if this segment is disjoint to the provided one</returns>
    public bool IsDisjointTo(ISegment other)
    {
      // other must not be null; it is compared by its Offset and EndOffset.
      return this.IsDisjointTo(other.Offset, other.EndOffset);
    }

    /// <summary>
    /// Check, if this segment is disjoint to the provided offsets
    /// </summary>
    /// <param name="startOffset">The start offset</param>
    /// <param name="endOffset">The end offset</param>
    /// <returns>True, if the provided values are disjoint to this segment</returns>
    public bool IsDisjointTo(int startOffset, int endOffset)
    {
      // start offset inside our current
      if (startOffset >= this.Offset && startOffset <= this.EndOffset)
      {
        // All checks use inclusive bounds, so ranges that merely touch count as overlapping.
        // Offset 10 with length 4 (10..14) against 14..20 gives false.
        return false;
      }
      // end offset inside our current
      if (endOffset >= this.Offset && endOffset <= this.EndOffset)
      {
        return false;
      }

      // our start inside the foreign segment
      if (this.Offset >= startOffset && this.Offset <= endOffset)
      {
        // Reached only when neither end of the other range lies in this one. This catches this
        // segment lying wholly inside it, e.g. 12..13 within 10..20.
        return false;
      }
      // our end inside the foreign segment
      if (this.EndOffset >= startOffset && this.EndOffset <= endOffset)
      {
        return false;
      }
      // no overlap
      return true;
    }

    /// <summary>
    /// Returns a string that represents the current object.
    /// </summary>
    /// <returns>
    /// A string that represents the current object.
    /// </returns>
    public override string ToString()
    {
      return string.Format("{0}: {1}, {2}: {3}", "Offset", this.Offset, "Length", this.Length);
    }
  }
}
