/*
 * Builds a product expression with one USER_ADV_RES term per list entry: entries a and b give
 * "USER_ADV_RES(a) * USER_ADV_RES(b)", and an empty list yields "1".
 */
namespace BelneVel.VWCodeGenerator
{
    class AdvUser : AdvMakro
    {
        protected override string GetExpressionString()
        {
            string expString = "1";

            for (int i = 0; i < this.Count; i++)
            {
                if (i == 0)
                {
                    expString = string.Format("USER_ADV_RES({0})", List[i]);
                }
                else
                {
                    expString = expString + string.Format(" * USER_ADV_RES({0})", List[i]);
                }
            }
            return expString;
        }
    }
}
