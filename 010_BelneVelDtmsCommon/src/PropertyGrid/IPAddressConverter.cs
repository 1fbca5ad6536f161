/*
 * Lets a property grid accept typed text for an IPAddress value; IPAddress.Parse reads the text
 * and throws FormatException on malformed input, and any other source type goes to the base
 * converter.
 */
using System;
using System.ComponentModel;
using System.Net;

namespace BelneVel.Dtms.Common.PropertyGrid
{
  public class IPAddressConverter : TypeConverter
  {
    public override bool CanConvertFrom( ITypeDescriptorContext context, Type sourceType )
    {
      return sourceType == typeof( string ) || base.CanConvertFrom( context, sourceType );
    }

    public override object ConvertFrom( ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value )
    {
      if( !( value is string address ) )
        return base.ConvertFrom( context, culture, value );
      return IPAddress.Parse( address );
    }
  }
}
