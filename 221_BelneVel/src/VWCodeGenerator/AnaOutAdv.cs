/*
 * Collects distinct expression strings and renders them as one product, or as a fixed token when
 * noApproximation is set. The rules match AdvMakro, except that entries are joined as they are
 * given rather than wrapped in SELECT calls.
 */
using System;
using System.Collections;


namespace BelneVel.VWCodeGenerator
{
    public class AnaOutAdv : CollectionBase
    {
        public AnaOutAdv()
        {
            noApproximation = false;
        }

        /// <summary>
        /// Returns the new index, or -1 with no change when the string is already in the list.
        /// </summary>
        public int Add(string value)
        {
            if (!Contains(value))
            {
                return this.List.Add(value);
            }
            return -1;
        }

        public bool IsEmpty
        {
            get
            {
                return (List.Count == 0);
            }
        }

        public bool noApproximation;

        public string GetAdvanceString()
        {
            if (noApproximation)
            {
                return "DEF_ADVANCE";
            }
            else
            {
                return GetExpressionString();
            }
        }

        public string ReturnExpression()
        {
            if (noApproximation)
            {
                return "0";
            }
            else
            {
                return GetExpressionString();
            }
        }

        private bool Contains(string value)
        {
            return this.List.Contains(value);
        }

        private string GetExpressionString()
        {
            // An empty list yields "1", and the entries "A" and "B" give "A * B"; with
            // noApproximation the callers above return DEF_ADVANCE or "0" instead.
            string erg = "1";
            for (int i = 0; i < this.Count; i++)
            {
                if (i == 0)
                {
                    erg = string.Format((string)this.List[i]);
                }
                else
                {
                    erg = erg + " * " + this.List[i];
                }
            }
            return erg;
        }


    }
}
