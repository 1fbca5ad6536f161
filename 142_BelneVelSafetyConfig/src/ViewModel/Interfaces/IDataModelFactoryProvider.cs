/*
 * Supplies the data model builder that assembles the safety data sections.
 */
namespace BelneVel.SafetyConfig.ViewModel.Interfaces
{
    public interface IDataModelFactoryProvider
    {
        IDataModelBuilder DataModelBuilder { get; }
    }
}
