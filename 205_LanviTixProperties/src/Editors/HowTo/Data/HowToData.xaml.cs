/*
 * Plain settable data holder for a description, an image path, a tooltip and an observable list of
 * extra text lines.
 */
using System.Collections.ObjectModel;

namespace LanviTix.Properties.Editors.HowTo.Data
{
   public class HowToData : IHowToData
   {
      #region Properties

      public string HowToDescription { get; set; }

      public string HowToImagePath { get; set; }

      public string HowToToolTip { get; set; }

      public ObservableCollection<string> HowToAdditionalInformation { get; set; }

      #endregion
   }
}
