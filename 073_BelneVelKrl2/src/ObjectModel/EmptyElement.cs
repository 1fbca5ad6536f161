using System;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.ObjectModel
{
  /// <summary>
  ///   EmptyElement for Null Object pattern
  /// </summary>
  /// <seealso cref="BelneVel.Krl2.ObjectModel.KrlElement" />
  internal class EmptyElement : KrlElement
  {
    /// <summary>
    ///   Creates a new object that is a copy of the current instance.
    /// </summary>
    /// <returns>
    ///   A new object that is a copy of this instance.
    /// </returns>
    /// <exception cref="NotSupportedException">Cloning of EmptyElement elements is not supported</exception>
    public override object Clone()
    {
      // The empty placeholder cannot be copied. Callers that clone element trees have to skip it.
      throw new NotSupportedException("Cloning of EmptyElement elements is not supported");
    }

    /// <summary>
    ///   Gets KRL code representation for this instance. Returns an empty string.
    /// </summary>
    /// <param name="context">The formatter context</param>
    /// <returns>KRL code representation of this instance as <see cref="string" />.</returns>
    public override string ToKrl(IFormatterContext context)
    {
      // Writes nothing, so the placeholder adds no text to the output.
      return string.Empty;
    }
  }
}
