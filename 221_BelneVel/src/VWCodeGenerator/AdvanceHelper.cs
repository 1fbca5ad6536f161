/*
 * Collects macro names and user entries for two points of a motion and renders them as the text of
 * an advance expression. AdvanceHelper owns one AdvMakro and one AdvUser per point, and the
 * ServoGun flag decides whether AddMacro and AddUser fill the first or the second pair, so the
 * flag must be set before adding. GetAdvanceString merges the macro text and user text of one
 * pair, drops a side that is just "0" or "1", and breaks long products into continuation lines.
 * Setting NoApproximation updates all four collections at once, and the computed product is then
 * replaced by DEF_ADVANCE.
 */
using System;
using System.Collections.Generic;

namespace BelneVel.VWCodeGenerator
{
    /// <summary>
    /// Ordered list of macro names with no duplicates. An empty list renders as "1", and
    /// NoApproximation replaces the product with a fixed token.
    /// </summary>
    class AdvMakro : System.Collections.CollectionBase
    {
        public AdvMakro()
        {
            NoApproximation = false;
        }
        public bool IsEmpty
        {
            get
            {
                return (List.Count == 0);
            }
        }
        public bool NoApproximation { get; set; }

        /// <summary>
        /// Returns the new index, or -1 without adding when the same name is already present, so a
        /// repeated macro appears only once in the product.
        /// </summary>
        public int Add(string value)
        {
            if (!Contains(value))
            {
                return this.List.Add(value);
            }
            return -1;
        }

        public string GetAdvanceString()
        {
            if (NoApproximation)
            {
                return "DEF_ADVANCE";
            }
            else
            {
                return GetExpressionString();
            }
        }

        /// <summary>
        /// Unlike GetAdvanceString, the NoApproximation case yields "0" rather than DEF_ADVANCE;
        /// otherwise both return the same product.
        /// </summary>
        public string ReturnExpression()
        {
            if (NoApproximation)
            {
                return "0";
            }
            else
            {
                return GetExpressionString();
            }
        }

        protected virtual string GetExpressionString()
        {
            // Starts at "1" so that an empty list yields the neutral factor. With names A and B
            // the result is the SELECT call for A's number, then " * ", then the SELECT call for
            // B's number, each number taken from Functions.GetMakroNumber.
            string erg = "1";
            for (int i = 0; i < this.Count; i++)
            {
                if (i == 0)
                {
                    erg = String.Format("SELECT(#MAKRO,{0},TRUE,,,,,TRUE)",Functions.GetMakroNumber(List[i].ToString()));
                }
                else
                {
                    erg += String.Format(" * SELECT(#MAKRO,{0},TRUE,,,,,TRUE)", Functions.GetMakroNumber(List[i].ToString()));
                }
            }
            return erg;
        }

        private bool Contains(string value)
        {
            return this.List.Contains(value);
        }
    }

    public class AdvanceHelper
    {
        private const int MaxLineLength = 900;

        readonly AdvMakro madvP1;
        readonly AdvMakro madvP2;

        readonly AdvUser useradvP1;
        readonly AdvUser useradvP2;

        bool servoGun;

        public AdvanceHelper()
        {
            madvP1 = new AdvMakro();
            madvP2 = new AdvMakro();

            useradvP1 = new AdvUser();
            useradvP2 = new AdvUser();

            servoGun = false;
        }

        public bool IsEmptyFirstPoint
        {
            get
            {
                return madvP1.IsEmpty;
            }
        }

        public bool IsEmptySecondPoint
        {
            get
            {
                return madvP2.IsEmpty;
            }
        }

        /// <summary>
        /// Reads only madvP1, which is enough because the setter writes the same value into all
        /// four collections.
        /// </summary>
        public bool NoApproximation
        {
            get
            {
                return madvP1.NoApproximation;
            }
            set
            {
                madvP1.NoApproximation = value;
                madvP2.NoApproximation = value;
                useradvP1.NoApproximation = value;
                useradvP2.NoApproximation = value;
            }
        }

        public bool ServoGun
        {
            get { return servoGun; }
            set { servoGun = value; }
        }

        public int AddMacro(string value)
        {
            if (!servoGun)
            {
                return madvP1.Add(value);
            }
            else
            {
                return madvP2.Add(value);
            }
        }

        public int AddUser(string value)
        {
            if (!servoGun)
            {
                return useradvP1.Add(value);
            }
            else
            {
                return useradvP2.Add(value);
            }
        }

        /// <summary>
        /// Input shorter than maxLineLength is returned unchanged. Otherwise the text is cut at
        /// every '*', each term is trimmed, and the terms are rejoined with " * ". Once the current
        /// line passes the limit, the next term opens a new line that assigns UES_RES its own value
        /// times DEF_ADVANCE times that term. Example with limit 10 and "AAAAAA * BBBBBB * CCCC":
        /// after the second term the line has 15 characters, so CCCC goes on a continuation line,
        /// and lengthOfLastLine makes later checks count only the text added after it.
        /// </summary>
        public string CheckLengthAndSplit(string stringToSplit, int maxLineLength)
        {
            bool addnewline = false;
            bool firstLoop = true;
            string retVal = string.Empty;
            int lengthOfLastLine = 0;
            if (stringToSplit.Length < maxLineLength)
            {
                return stringToSplit;
            }
            string[] advanceExpressionMakros = stringToSplit.Split(new char[]{'*'}, StringSplitOptions.RemoveEmptyEntries);

            foreach (string s in advanceExpressionMakros)
            {
                if (firstLoop)
                {
                    retVal += s.Trim();
                    firstLoop = false;
                }
                else if (addnewline)
                {
                    retVal += "\r\nUES_RES=UES_RES * DEF_ADVANCE *" + s.Trim();
                    lengthOfLastLine = retVal.Length;
                    addnewline = false;
                }
                else
                {
                    retVal += " * " + s.Trim();
                }

                if (retVal.Length - lengthOfLastLine > maxLineLength)
                {
                    addnewline = true;
                }
            }
            
            return retVal;
        }

        public string GetAdvanceString(bool firstPoint)
        {
            if (firstPoint)
            {
                return CheckLengthAndSplit(
                    GetAdvanceValue(madvP1.GetAdvanceString(), useradvP1.GetAdvanceString()),
                        MaxLineLength);
            }
            return CheckLengthAndSplit(
                        GetAdvanceValue(madvP2.GetAdvanceString(), useradvP2.GetAdvanceString()),
                            MaxLineLength);
        }

        public string ReturnExpression()
        {
                return madvP1.ReturnExpression();
        }

        /// <summary>
        /// A side that is "0" or "1" adds nothing, so the other side is returned alone, and two
        /// equal sides are returned once. Only two different real expressions become a product, for
        /// example "M" and "U" give "M * U".
        /// </summary>
        private string GetAdvanceValue(string advMakro, string advUser)
        {
            if (IsZeroOrOne(advMakro)) return advUser;
            if (IsZeroOrOne(advUser)) return advMakro;
            if (advMakro == advUser) return advMakro;
            return advMakro + " * " + advUser;
        }


        private bool IsZeroOrOne(string adv)
        {
            return adv == "0" || adv == "1";
        }
            
    }
}
