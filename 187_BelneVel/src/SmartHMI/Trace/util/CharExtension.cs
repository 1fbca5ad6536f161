/*
 * Tells whether a single character parses as an integer by trying int.Parse and treating any
 * exception as false.
 */
using System;

namespace BelneVel.SmartHMI.Trace.util
{
    public static class CharExtension
    {
        public static bool IsNumeric(this char c)
        {
            try
            {
                int.Parse(c.ToString());
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
