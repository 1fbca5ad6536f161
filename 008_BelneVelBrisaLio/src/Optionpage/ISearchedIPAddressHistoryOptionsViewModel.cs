/*
 * Holds the size of the searched IP address history and saves it on request.
 */
namespace BelneVel.BrisaLio.Optionpage
{
    public interface ISearchedIPAddressHistoryOptionsViewModel
    {
        int SearchedIpAddressHistorySize { get; set; }
        void SaveConfiguration();

    }
}
