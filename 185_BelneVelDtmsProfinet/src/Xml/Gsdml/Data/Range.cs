/*
 * Holds a set of inclusive numeric areas read from a space-separated GSDML list such as "1 3..5".
 * It can test whether a value falls in any area and can expand the areas into single values.
 * ParseList splits the text into tokens, each a single value or a min..max pair, and converts them
 * with the invariant culture. The resulting areas sit in Content, which IsInRange, Values and
 * ToString all read. Values expands Content on first access and caches the result.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;

namespace BelneVel.Dtms.Profinet.Xml.Gsdml.Data
{
  public class Range<TRangeType>
    where TRangeType : IConvertible, IComparable<TRangeType>
  {
    #region Constructors

    [SuppressMessage( "ReSharper", "SuggestBaseTypeForParameter", Justification = "Error for IL code generation." )]
    [SuppressMessage( "ReSharper", "PossibleMultipleEnumeration" )]
    private Range( IList<Area<TRangeType>> values )
    {
      // ReadOnlyCollection wraps the passed list as a read-only view without copying it.
      Content = new ReadOnlyCollection<Area<TRangeType>>( values );
    }

    /// <summary>
    /// A single value becomes one area whose minimum and maximum are equal.
    /// </summary>
    public Range( TRangeType value )
      : this( new Area<TRangeType>( value, value ) )
    {
    }

    private Range( Area<TRangeType> value )
      : this( new[] {value} )
    {
    }

    public Range( TRangeType minValue, TRangeType maxValue )
      : this( new Area<TRangeType>( minValue, maxValue ) )
    {
    }

    #endregion

    #region Properties

    public IList<TRangeType> Values
    {
      get
      {
        if( values == null )
        {
          var result = new List<TRangeType>();

          Type primitiveType = typeof( TRangeType );
          foreach( Area<TRangeType> area in Content )
          {
            // Each area is walked as Int64 from minimum to maximum inclusive, and each step is
            // converted back to TRangeType. For example, areas (1,1) and (3,5) expand to 1, 3, 4,
            // 5.
            for( long index = area.Min.ToInt64( CultureInfo.InvariantCulture );
                 index <= area.Max.ToInt64( CultureInfo.InvariantCulture );
                 ++index )
              result.Add( (TRangeType) Convert.ChangeType( index, primitiveType ) );
          }

          // The expanded list is stored so later reads skip the loop.
          values = result;
        }
        return values;
      }
    }

    internal ReadOnlyCollection<Area<TRangeType>> Content { get; set; }

    #endregion

    #region Methods

    public static Range<TRangeType> ParseList( string value )
    {
      if (string.IsNullOrEmpty(value))
      {
        // Null or empty text gives a range with no areas, so Values is empty and IsInRange returns
        // false for every value.
        return new Range<TRangeType>(new List<Area<TRangeType>>());
      }
      Type primitiveType = typeof( TRangeType );

      // Only a single space separates tokens; two spaces in a row produce an empty token, which
      // reaches the FormatException below.
      string[] tokens = value.Split( ' ' );
      int count = tokens.Length;
      IList<Area<TRangeType>> values = new List<Area<TRangeType>>();
      for( int tokenIndex = 0; tokenIndex < count; ++tokenIndex )
      {
        // "3..5" splits to {"3","5"} and "7" to {"7"}. Because empty entries are removed, "..5"
        // yields one part and is read as the single value 5.
        string[] area = tokens[tokenIndex].Split( new[]{ ".."}, StringSplitOptions.RemoveEmptyEntries );
        switch( area.Length )
        {
        case 1:
          {
            // Convert.ChangeType throws when the text is not a number of the target type or does
            // not fit it.
            var areaValue = (TRangeType) Convert.ChangeType( area[0], primitiveType, CultureInfo.InvariantCulture );
            values.Add( new Area<TRangeType>( areaValue, areaValue ) );
            break;
          }
        case 2:
          {
            var minValue = (TRangeType) Convert.ChangeType( area[0], primitiveType, CultureInfo.InvariantCulture );
            var maxValue = (TRangeType) Convert.ChangeType( area[1], primitiveType, CultureInfo.InvariantCulture );
            values.Add( new Area<TRangeType>( minValue, maxValue ) );
            break;
          }
        default:
          // Tokens with more than two parts, such as "1..2..3", or with no parts at all are
          // rejected.
          throw new FormatException();
        }
      }

      return new Range<TRangeType>( values );
    }

    /// <summary>
    ///   Determines whether the range includes the specified value.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <returns>
    ///   <c>true</c> if the range includes the value; otherwise, <c>false</c>.
    /// </returns>
    public bool IsInRange(TRangeType value)
    {
      // Returns true if any area contains the value; the bound check is left to Area.Contains.
      return Content.Any(area => area.Contains(value));
    }

    /// <summary>Returns a <see cref="T:System.String" /> that represents this instance.</summary>
    /// <returns>A <see cref="T:System.String" /> that represents this instance.</returns>
    public override string ToString()
    {
      var sb = new StringBuilder();

      bool isFirst = true;
      foreach( Area<TRangeType> area in Content )
      {
        // A space is written before every area except the first.
        if( isFirst )
          isFirst = false;
        else
          sb.Append( ' ' );

        sb.Append( area.Min );

        bool isSinglePart = false;
        // Size picks the output form: for 1 only the minimum is written, for 2 minimum and maximum
        // are separated by a space, otherwise they are joined by "..".
        switch (area.Size)
        {
          case 1:
            isSinglePart = true;
            break;
          case 2:
            sb.Append(' ');
            break;
          default:
            sb.Append("..");
            break;
        }

        if (isSinglePart == false)
          sb.Append(area.Max);
      }

      return sb.ToString();
    }

    #endregion

    #region Fields

    private IList<TRangeType> values;

    #endregion
  }
}
