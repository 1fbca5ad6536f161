namespace BelneVel.CoreUtil.ExtensionMethods
{
    public static class CompanyNameExtensions
    {
        /// <summary>
        /// Gives the company text for display: the word "Roboter" is replaced by "Deutschland".
        /// </summary>
        public static string ReplaceRoboterWithDeutschland(this string text)
        {
            return text?.Replace("Roboter", "Deutschland");
        }
    }
}
