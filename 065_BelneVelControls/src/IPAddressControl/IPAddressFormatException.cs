using System;

namespace BelneVel.Controls.IPAddressControl
{
    /// <summary>
    /// The exception that is thrown when the address passed cannot be formatted
    /// </summary>
    public class IPAddressFormatException : Exception
    {
    }
}
