/*
 * Holds the content of a how-to panel: a description, an image path, a tooltip and an observable
 * list of additional information strings.
 */
namespace LanviTix.Properties.Editors.HowTo.Data
{
    using System.Collections.ObjectModel;

    public interface IHowToData
    {
        string HowToDescription { get; set; }

        string HowToImagePath { get; set; }

        string HowToToolTip { get; set; }

        ObservableCollection<string> HowToAdditionalInformation { get; set; }
    }
}
