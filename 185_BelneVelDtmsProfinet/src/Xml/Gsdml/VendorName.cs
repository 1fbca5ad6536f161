/*
 * String-valued element type that passes the element name "VendorName" to the StringValue base.
 */
namespace BelneVel.Dtms.Profinet.Xml.Gsdml
{
  public class VendorName : StringValue
  {
    public VendorName()
      : base( "VendorName" )
    {
    }
  }
}
