/*
 * Reports the product name and a version cut to three parts.
 */
using BelneVel.AFApplicationCore.Contracts;

namespace BelneVel.AFApplicationCore
{
  public class ProductInfoProvider : IProductInfoProvider
  {
    public string Name => TheApplication.ProductName;

    public System.Version FullVersion
    {
      get
      {
        var version = TheApplication.FullProductVersion;
        var build = version.Build;

        return new System.Version(version.Major, version.Minor, build < 0 ? 0 : build);
      }
    }
  }
}
