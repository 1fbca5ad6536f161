namespace BelneVel.KrcOnline.SystemInfo.ViewModel
{
    using System.Collections.ObjectModel;

    /// <summary>
    /// The controller lines shown in the system info editor, observable for the views.
    /// </summary>
    public class ObservableKeyedLinesCollection : ObservableCollection<ControllerSystemInfoLine>
    {
    }
}
