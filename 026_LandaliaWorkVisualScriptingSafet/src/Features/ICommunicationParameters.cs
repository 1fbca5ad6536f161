/*
 * Contract to read and set the FSoE and PROFIsafe safety ids; the reads return nullable values.
 */
namespace Landalia.WorkVisual.Scripting.SafetyConfig.Features
{
    public interface ICommunicationParameters
    {
        uint? GetFsoeSafetyId();

        uint? GetProfisafeSafetyId();

        void SetFsoeSafetyId(uint id);

        void SetProfisafeSafetyId(uint id);
    }
}
