/*
 * Joins the display names of the given device DTMs into one comma-separated string, keeping list
 * order.
 */
using System.Collections.Generic;
using System.Text;
using BelneVel.Dtms.Base.Base;

namespace BelneVel.Dtms.Profinet.UserInterface.Function.DisableMultipleInterfaceMode
{
    static class Util
    {
        public static string GetFormatedDevices(IList<GenericProfinetDeviceDtm> genericProfinetDeviceDtms)
        {
            StringBuilder builder = new StringBuilder();

            for (int index = 0; index < genericProfinetDeviceDtms.Count; index++)
            {
                builder.Append(genericProfinetDeviceDtms[index].DisplayName);
                // No separator follows the last item, so A, B, C gives "A, B, C", one device gives
                // just its name and an empty list gives an empty string.
                if (index < genericProfinetDeviceDtms.Count - 1)
                {
                    builder.Append(", ");
                }
            }

            return builder.ToString();
        }
    }
}
