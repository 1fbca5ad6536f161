using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Schema;
using JetBrains.Annotations;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml.Primitives
{
  /// <summary>
  /// Semicolon-separated token list that needs at least one token and keeps a formatter for writing
  /// it back.
  /// </summary>
  public class TokenList1<T> : List<T>
  {
    #region Fields

    /// <summary>
    /// The pattern is unanchored, so any string holding one alphanumeric or underscore run passes;
    /// elementParser alone sees bad tokens.
    /// </summary>
    private static readonly Regex TokenList1Pattern = new Regex(
      @"([0-9a-zA-Z_]+;)*[0-9a-zA-Z_]+",
      RegexOptions.Compiled);

    /// <summary>The semicolon.</summary>
    private const char Semicolon = ';';

    private readonly Func<T, string> toStringTransformer;

    #endregion

    #region Constructors

    private TokenList1([NotNull] Func<T, string> toString,
                                   [NotNull] IEnumerable<T> values)
      : base(values)
    {
      this.toStringTransformer = toString;
    }

    #endregion

    #region Methods

    [NotNull]
    public static TokenList1<T> Parse( [NotNull] Func<string, T> toType, [NotNull] string value )
    {
      // Tokens are written back with their invariant-culture text.
      return Parse( toType, x => x.ToInvariantString(), value );
    }

    /// <summary>Parses a string into a token list.</summary>
    /// <param name="toType">Function that parses a token into its object representation.</param>
    /// <param name="toString">Function that converts a token into a string.</param>
    /// <param name="value">Raw text value.</param>
    /// <returns>A token list<typeparamref name="T" />.</returns>
    [NotNull]
    public static TokenList1<T> Parse(
      [NotNull] Func<string, T> toType,
      [NotNull] Func<T, string> toString,
      [NotNull] string value)
    {
      if( toType == null )
        throw new ArgumentNullException( nameof(toType) );

      if (toString == null) throw new ArgumentNullException(nameof(toString));

      // Empty input is refused because this list type needs at least one token.
      if (string.IsNullOrEmpty(value)) throw new ArgumentNullException(nameof(value));

      if (!TokenList1Pattern.IsMatch(value)) throw new XmlSchemaValidationException(nameof(value));

      // Splitting keeps empty tokens, so "a;;b" hands an empty string to toType.
      List<T> elements = value.
          Split(Semicolon).
          Select(toType).
          ToList();

      return new TokenList1<T>(toString, elements);
    }

    /// <summary>
    ///   Returns a string that represents token list.
    /// </summary>
    /// <returns>
    ///   A string that represents token list.
    /// </returns>
    public override string ToString()
    {
      var stringBuilder = new StringBuilder();

      // The items [1, 2] give "1;2;" and the trailing semicolon is then removed, giving "1;2".
      foreach (T value in this)
        stringBuilder.AppendFormat(CultureInfo.InvariantCulture, "{0};", toStringTransformer(value));

      if (stringBuilder.Length > 0)
        stringBuilder.Length--;

      return stringBuilder.ToString();
    }

    #endregion
  }
}
