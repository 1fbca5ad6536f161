/*
 * Device contract with a TCI function, vendor and product codes, bus system and its DTM; it is
 * marked non-CLS-compliant because the codes are ushort.
 */
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Base.Description;

namespace BelneVel.Dtms.Base.EngineeringInterfaces
{
    [System.CLSCompliant(false)]
    public interface ITciDevice
    {
        UserFunction TciFunction { get; set; }

        ushort VendorID { get; }

        ushort ProductCode { get; }

        TciSystem System { get; }

        IDtmBase Dtm { get; }
    }
}
