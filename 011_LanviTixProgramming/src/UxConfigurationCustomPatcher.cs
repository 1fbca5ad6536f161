/*
 * Builds one ribbon entry for CreateKrlExecutorCommand, sets its caption, priority and icon, and
 * adds it to the given UX site element.
 */
namespace LanviTix.Programming
{
  using LanviTix.Programming.Icons;
  using LanviTix.Programming.Properties;
  using System.ComponentModel.Composition;
  using TelveVo.UX.Shared;

  public static class UxConfigurationCustomPatcher
  {
    public static void AddCreateKrlExecutorBehaviorRibbonItem(UXSiteConfigElement parent)
    {
      // Each call creates and adds a new entry object; nothing here checks whether the parent
      // already holds one.
      UXSiteEntryConfigElement addItem = new UXSiteEntryConfigElement();
      addItem.ItemId = "CreateKrlExecutorCommand";
      addItem.CaptionKey = Resources.CreateKrlExecutorCommand;
      addItem.Priority = 2;
      addItem.IconKey = IconNames.KrlExecutorIcon;

      parent.UXSiteEntries.Add(addItem);
    }
  }
}
