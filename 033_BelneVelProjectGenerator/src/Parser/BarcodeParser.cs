/*
 * Splits numeric barcodes of type 20 or 26 into their fields and holds them in a value-equal
 * BarcodeParameter. BarcodeParser.Parse picks the type from the first two characters and the
 * allowed total lengths. Parse20Bc or Parse26Bc then run the matching regex, and
 * WriteExpressionToValue copies the named groups into a new BarcodeParameter, putting "00" in
 * place of a missing checksum. Equality, hash code and ToString all use the same seven string
 * fields.
 */
using System;
using System.Text.RegularExpressions;

namespace BelneVel.ProjectGenerator.Parser
{
  public class BarcodeParameter : IEquatable<BarcodeParameter>
  {
    public string ArticleNumber { get; set; }
    public string BarcodeType { get; set; }
    public string CheckSum { get; set; }
    public string RevisionNumber { get; set; }
    public string SerialNumber { get; set; }
    public string SparePart { get; set; }
    public string SupplierCode { get; set; }

    /// <summary>
    /// Both operators go through static object.Equals, which handles null on either side and then
    /// calls the Equals(object) override.
    /// </summary>
    public static bool operator ==(BarcodeParameter left, BarcodeParameter right)
    {
      return Equals(left, right);
    }

    public static bool operator !=(BarcodeParameter left, BarcodeParameter right)
    {
      return !Equals(left, right);
    }

    #region IEquatable<BarcodeParameter> Member

    /// <summary>
    /// Compares all seven fields with object.Equals, so strings compare ordinally and two null
    /// fields count as equal.
    /// </summary>
    public bool Equals(BarcodeParameter other)
    {
      if (other is null)
      {
        return false;
      }

      if (ReferenceEquals(this, other))
      {
        return true;
      }

      return
        Equals(other.BarcodeType, BarcodeType) && Equals(other.ArticleNumber, ArticleNumber) &&
        Equals(other.SparePart, SparePart) && Equals(other.SupplierCode, SupplierCode) &&
        Equals(other.RevisionNumber, RevisionNumber) && Equals(other.SerialNumber, SerialNumber) &&
        Equals(other.CheckSum, CheckSum);
    }

    public override bool Equals(object obj)
    {
      if (obj == null)
      {
        return false;
      }

      if (ReferenceEquals(this, obj))
      {
        return true;
      }

      // Exact type check: an instance of a derived type never equals a BarcodeParameter, which
      // keeps Equals symmetric.
      if (obj.GetType() != typeof(BarcodeParameter))
      {
        return false;
      }

      return Equals((BarcodeParameter) obj);
    }

    /// <summary>
    /// Null fields count as 0. Each step multiplies the running value by 397 and XORs in the next
    /// field, and overflow wraps in the default unchecked context. The hash follows the mutable
    /// properties, so an instance must not be changed while it is stored in a hash-based
    /// collection.
    /// </summary>
    public override int GetHashCode()
    {
      var _BarcodeType = BarcodeType != null ? BarcodeType.GetHashCode() : 0;
      var _ArticleNumber = ArticleNumber != null ? ArticleNumber.GetHashCode() : 0;
      var _SparePart = SparePart != null ? SparePart.GetHashCode() : 0;
      var _SupplierCode = SupplierCode != null ? SupplierCode.GetHashCode() : 0;
      var _RevisionNumber = RevisionNumber != null ? RevisionNumber.GetHashCode() : 0;
      var _SerialNumber = SerialNumber != null ? SerialNumber.GetHashCode() : 0;
      var _CheckSum = CheckSum != null ? CheckSum.GetHashCode() : 0;
      
      // Since * binds tighter than ^, the tail without inner parentheses follows the same
      // multiply-then-XOR pattern as the first two steps.
      return ((((((( _BarcodeType * 397) ^ _ArticleNumber) * 397) ^ _SparePart) * 397 ^ _SupplierCode) * 397 ^ _RevisionNumber) * 397 ^ _SerialNumber) * 397 ^ _CheckSum;
    }

    /// <summary>
    /// Concatenates the fields without separators, so a parsed barcode yields its digits again,
    /// with "00" appended when the input had no checksum; null fields add nothing.
    /// </summary>
    public override string ToString()
    {
      return BarcodeType + ArticleNumber + SparePart + SupplierCode + RevisionNumber + SerialNumber + CheckSum;
    }

    #endregion
  }

  public static class BarcodeParser
  {
    /// <summary>
    /// IgnorePatternWhitespace drops the spaces between groups, so the fields must be contiguous:
    /// 2+8+1+6+2+6 = 25 digits, or 27 with the optional two-digit checksum. The pattern is not
    /// anchored, and \d also accepts non-ASCII Unicode digits.
    /// </summary>
    private static readonly Regex Barcode20RegEx =
      new Regex(
        "(?<barcodeType>20) " +
        @"(?<material>\d{8}) " +
        @"(?<sparePart>\d{1}) " +
        @"(?<supplier>\d{6}) " +
        @"(?<revision>\d{2}) " +
        @"(?<serial>\d{6}) " +
        @"(?<checksum>\d{2})?", RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace);

    /// <summary>
    /// Same layout as type 20 but with a seven-digit serial: 26 digits, or 28 with the checksum.
    /// </summary>
    private static readonly Regex Barcode26RegEx =
      new Regex(
        "(?<barcodeType>26) " +
        @"(?<material>\d{8}) " +
        @"(?<sparePart>\d{1}) " +
        @"(?<supplier>\d{6}) " +
        @"(?<revision>\d{2}) " +
        @"(?<serial>\d{7}) " +
        @"(?<checksum>\d{2})?", RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace);

    /// <summary>
    /// Example: "20"+"12345678"+"0"+"123456"+"01"+"654321" is 25 characters and goes to Parse20Bc,
    /// which sets CheckSum to "00".
    /// </summary>
    public static BarcodeParameter Parse(string barcode)
    {
      if (barcode == null)
      {
        throw new ArgumentException("Invalid barcode!", nameof(barcode));
      }

      // A string shorter than two characters makes Substring throw ArgumentOutOfRangeException
      // instead of the ArgumentException used elsewhere.
      var barcodeType = GetBarcodeType(barcode);

      if (barcodeType == "20" && (barcode.Length == 27 || barcode.Length == 25))
      {
        return Parse20Bc(barcode);
      }

      if (barcodeType == "26" && (barcode.Length == 28 || barcode.Length == 26))
      {
        return Parse26Bc(barcode);
      }
      
      throw new ArgumentException("Unknown barcode!", nameof(barcode));
    }

    private static string GetBarcodeType(string barcode)
    {
      return barcode.Substring(0, 2);
    }

    private static BarcodeParameter Parse20Bc(string barcode)
    {
      return WriteExpressionToValue(Barcode20RegEx.Match(barcode), barcode);
    }

    private static BarcodeParameter Parse26Bc(string barcode)
    {
      return WriteExpressionToValue(Barcode26RegEx.Match(barcode), barcode);
    }

    /// <summary>
    /// Throws when the regex finds no match, for example with a letter in a digit position. For a
    /// 27-character type 20 code whose last two characters aren't digits, the optional checksum
    /// group stays empty, the first 25 digits still match, and CheckSum becomes "00".
    /// </summary>
    private static BarcodeParameter WriteExpressionToValue(Match match, string barcode)
    {
      var result = new BarcodeParameter();
      if (match.Success)
      {
        result.BarcodeType = match.Groups["barcodeType"].Value;
        result.ArticleNumber = match.Groups["material"].Value;
        result.SparePart = match.Groups["sparePart"].Value;
        result.SupplierCode = match.Groups["supplier"].Value;
        result.RevisionNumber = match.Groups["revision"].Value;
        result.SerialNumber = match.Groups["serial"].Value;
        result.CheckSum = string.IsNullOrEmpty(match.Groups["checksum"].Value)
          ? "00"
          : match.Groups["checksum"].Value;
        return result;
      }

      throw new ArgumentException("Invalid barcode!", nameof(barcode));
    }
  }
}
