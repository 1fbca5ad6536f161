/*
 * Extension methods that find the first PDO in an array whose fixed_1 flag is false, returning
 * either that PDO or its position in the array.
 */
using BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema;

namespace BelneVel.Dtms.EL6740
{
    internal static class Extensions
    {
        public static Pdo GetVirualPdo(this Pdo[] pdos)
        {
            foreach (Pdo pdo in pdos)
            {
                if (!pdo.fixed_1)
                    return pdo;
            }
            return null;
        }

        public static byte GetVirtualPdoIndex(this Pdo[] pdos)
        {
            if (pdos != null)
            {
                byte index = 0;
                foreach (Pdo pdo in pdos)
                {
                    if (!pdo.fixed_1)
                        return index;
                    index++;
                }
            }
            // Also reached when the array is null or every PDO is fixed, so a result of 0 looks
            // the same as a match at the first position.
            return 0;
        }
    }
}
