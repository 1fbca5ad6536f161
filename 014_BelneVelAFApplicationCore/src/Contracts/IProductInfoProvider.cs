/*
 * Exposes the product name and its version.
 */
namespace BelneVel.AFApplicationCore.Contracts
{
  public interface IProductInfoProvider
  {
    System.Version FullVersion { get; }

    string Name { get; }
  }
}
