namespace BelneVel.Diagnostics
{
    using System;
    using System.Web;

    /// <summary>
    /// Reads the message parameters of a diagnosis jump address (diag://authority/device/target?messageNumber=n&amp;param0=..).
    /// </summary>
    public static class UriExtensions
    {
        /// <summary>The message parameter of that index, null when the address has none.</summary>
        public static string GetParameter(this Uri uri, int index)
        {
            return HttpUtility.ParseQueryString(uri.Query)["param" + index];
        }
    }
}
