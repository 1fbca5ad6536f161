/*
 * Stands in as the last child of a shortened list; its show-all command sets LoadAll on the
 * parent, and for a ComponentViewModel parent that rebuilds the children with every item.
 */
using System.Windows.Input;
using BelneVel.CoreUtil.Windows.Input;


namespace BelneVel.Debugging
{


internal class LazyLoadingComponentViewModel : ComponentViewModel
{
    private readonly IComponentParent parent;
    private ICommand showAllCommand;


    /// <summary>
    /// An empty name and a null value give this placeholder no children.
    /// </summary>
    public LazyLoadingComponentViewModel(IComponentParent parent) : base(string.Empty, null)
    {
        this.parent = parent;
    }


    public ICommand ShowAllCommand
    {
        get
        {
            return this.showAllCommand ?? (this.showAllCommand = new RelayCommand(o =>
            {
                this.Reload();
            }));
        }
    }


    private void Reload()
    {
        this.parent.LoadAll = true;
    }
}
}
