using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Schema;
using JetBrains.Annotations;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml.Primitives
{
  /// <summary>
  /// List parsed from semicolon-separated tokens; unlike TokenList1, empty or null input is allowed
  /// and yields an empty list.
  /// </summary>
  public class TokenList<T> : List<T>
  {
    #region Fields

    /// <summary>
    /// The pattern is unanchored and its parts are optional, so it matches every string, including
    /// an empty one.
    /// </summary>
    private static readonly Regex TokenListPattern = new Regex(
      @"([0-9a-zA-Z_]+;)*([0-9a-zA-Z_]+)?",
      RegexOptions.Compiled);

    /// <summary>The semicolon.</summary>
    private const char Semicolon = ';';

    #endregion

    #region Constructors

    public TokenList()
    {
    }

    private TokenList(IEnumerable<T> values)
      : base(values)
    {
    }

    #endregion

    #region Methods

    /// <summary>Parses a string into a token list.</summary>
    /// <param name="elementParser">Function that parses a token into its object representation.</param>
    /// <param name="value">Raw text value.</param>
    /// <returns>A token list<typeparamref name="T" />.</returns>
    [NotNull]
    public static TokenList<T> Parse(
      [NotNull] Func<string, T> elementParser,
      [CanBeNull] string value)
    {
      if (string.IsNullOrEmpty(value)) return new TokenList<T>();

      if (!TokenListPattern.IsMatch(value)) throw new XmlSchemaValidationException(nameof(value));

      // Each token goes to elementParser in order; "a;b" gives two elements.
      return new TokenList<T>(
        value.
          Split(Semicolon).
          Select(elementParser).
          ToList());
    }

    #endregion
  }
}
