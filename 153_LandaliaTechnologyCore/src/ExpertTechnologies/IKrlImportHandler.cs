/*
 * Handler that ITechnology.GetImportHandler returns for a KRL context; Import yields an
 * IInlineForm.
 */
namespace Landalia.TechnologyCore.ExpertTechnologies
{
	public interface IKrlImportHandler
	{
		bool IsResponsible { get; }
		int StatementImportCount { get; }
		string ResponsibleInlineFormName { get; }

		IInlineForm Import();
	}
}
