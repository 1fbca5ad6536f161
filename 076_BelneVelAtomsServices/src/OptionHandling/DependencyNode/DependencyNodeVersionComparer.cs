using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.AtomsServices.OptionHandling.DependencyNode
{
    /// <summary>
    /// Compares version strings by their first two dot-separated parts only, e.g. "4.2.9" equals
    /// "4.2.1" and "4" equals "4.0".
    /// </summary>
    public class DependencyNodeVersionComparer : IComparer<string>
    {
        public int Compare(string x, string y)
        {
            if (string.IsNullOrEmpty(x) && string.IsNullOrEmpty(y))
            {
                return 0;
            }

            // An empty or null x is lower than any non-empty y, and a non-empty x with an empty y
            // is higher.
            if (string.IsNullOrEmpty(x))
            {
                return -1;
            }

            if (!string.IsNullOrEmpty(x) && !string.IsNullOrEmpty(y))
            {
                var xArray = x.Split('.');
                var yArray = y.Split('.');

                //Set first version number to compare, for example: [4].2
                var iFirstX = Convert.ToInt32(xArray[0]);
                var iFirstY = Convert.ToInt32(yArray[0]);

                //Set second version number to compare, for example: 4.[2]
                var iSecondX = 0;
                var iSecondY = 0;
                if (xArray.Count() > 1)
                {
                    // A trailing dot such as "4." leaves an empty minor part, which is read as 0.
                    iSecondX = string.IsNullOrEmpty(xArray[1]) ? 0 : Convert.ToInt32(xArray[1]);
                }

                if (yArray.Count() > 1)
                {
                    iSecondY = string.IsNullOrEmpty(yArray[1]) ? 0 : Convert.ToInt32(yArray[1]);
                }
                    

                //if first version is higher => x > y
                if (iFirstX > iFirstY)
                {
                    return 1;
                }

                //if first version number is equal
                if (iFirstX == iFirstY)
                {
                    //if second version is higher => x > y
                    if (iSecondX > iSecondY)
                    {
                        return 1;
                    }

                    //if second version is equal
                    if(iSecondX == iSecondY)
                    {
                        return 0;
                    }

                    //if second version is lower => y > x
                    if (iSecondX < iSecondY)
                    {
                        return -1;
                    }
                }

                //if first version is lower => y > x 
                return -1;
            }

            return 1;
        }
    }
}
