/*
 * Wraps a Merge.Compare.LoadDataViewModel so it can serve as this namespace's LoadDataViewModel
 * and as an IPropertyHighlighter, with HasProperty checks forwarded to the wrapped model.
 */
namespace BelneVel.ToolBaseManagement.ViewModel
{
    using BelneVel.ToolBaseManagement.View.Controls;

    public class LoadDataViewModelEx : LoadDataViewModel, IPropertyHighlighter
    {
        private Merge.Compare.LoadDataViewModel loadDataViewModel;

        public LoadDataViewModelEx(Merge.Compare.LoadDataViewModel loadDataViewModel)
        {
            this.loadDataViewModel = loadDataViewModel;
            this.LoadData = loadDataViewModel.LoadData;
        }

        public bool HasProperty(string name)
        {
            return this.loadDataViewModel.HasProperty(name);
        }

        public Merge.Compare.LoadDataViewModel LoadDataViewModel
        {
            get
            {
                return this.loadDataViewModel;
            }

            set
            {
                this.loadDataViewModel = value;
                // Replacing the wrapped model copies LoadData again, so the base data and the
                // highlighting source stay in step.
                this.LoadData = this.loadDataViewModel.LoadData;
            }
        }
    }
}
