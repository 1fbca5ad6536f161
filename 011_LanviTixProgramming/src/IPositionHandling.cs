/*
 * Contract for refreshing the visibility of positions.
 */
namespace LanviTix.Programming
{
    public interface IPositionHandling
    {
        void UpdatePositionVisibility();
    }
}
