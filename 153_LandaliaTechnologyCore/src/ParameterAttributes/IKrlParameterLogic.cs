/*
 * Logic behind an IKrlParameter; Attribute links back, as IKrlParameter.ParameterLogic points
 * here.
 */
namespace Landalia.TechnologyCore.ParameterAttributes
{
	public interface IKrlParameterLogic
	{
		IKrlParameter Attribute { get; set; }
		bool IsEnabled();
		string GetValue();
		int GetOrder();
		string GetName();

		void ImportValue(string krlParameterValue);
	}
}
