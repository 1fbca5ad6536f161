/*
 * Treats two UsbDevice objects as equal when both their drive letter and serial number match, so
 * hashed collections hold one entry per drive and serial.
 */
using System.Collections.Generic;
using BelneVel.Common.UsbHelper;

namespace BelneVel.Vrp.Base
{
    public class UsbDeviceComparer : IEqualityComparer<UsbDevice>
    {
        public bool Equals(UsbDevice x, UsbDevice y)
        {
            if (x == null && y == null)
            {
                return true;
            }

            if (x == null || y == null)
            {
                return false;
            }

            return x.DriveLetter == y.DriveLetter && x.SerialNumber == y.SerialNumber;
        }

        public int GetHashCode(UsbDevice obj)
        {
            // The hash of the joined text stays consistent with Equals, because equal pairs always
            // produce the same string.
            return (obj.DriveLetter + obj.SerialNumber).GetHashCode();
        }
    }
}
