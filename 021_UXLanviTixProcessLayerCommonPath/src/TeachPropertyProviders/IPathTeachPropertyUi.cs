/*
 * Holds separate property UI handlers for the quick and expert teach views, both settable.
 */
namespace UX.LanviTix.ProcessLayer.Common.Path.TeachPropertyProviders
{
  public interface IPathTeachPropertyUi
  {
    IPathTeachPropertyUiHandler PathTeachPropertyQuickUiHandler { get; set; }

    IPathTeachPropertyUiHandler PathTeachPropertyExpertUiHandler { get; set; }
  }
}
