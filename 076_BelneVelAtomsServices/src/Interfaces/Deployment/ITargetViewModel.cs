/*
 * Bindable row for a target that implements INotifyPropertyChanged. It mirrors the ITargetInfo and
 * IAdditionalTargetInfo members, with the address as OnlineAddess, and adds assign and merge
 * commands and the wrapped TargetInfo. IsSelectedForDeployment is its only settable property.
 */
namespace BelneVel.AtomsServices.Interfaces.Deployment
{
    using System.ComponentModel;
    using System.Windows.Input;

    public interface ITargetViewModel : INotifyPropertyChanged
    {
        object AdditionalIcon { get; }
        string AdditionalText { get; }
        ICommand AssignTargetCommand { get; }
        bool HasAdditionalInfo { get; }
        bool IsAssigned { get; }
        bool IsSelectedForDeployment { get; set; }
        object LocalImage { get; }
        string LocalName { get; }
        ICommand MergeCommand { get; }
        string OnlineAddess { get; }
        object OnlineImage { get; }
        string OnlineName { get; }
        ITargetInfo TargetInfo { get; }
    }
}
