/*
 * Placement of an adorner: inside or outside its element.
 */
namespace BelneVel.MadaConfiguration.WorkVisual.View
{
    public enum AdornerPlacement
    {
        Inside,
        Outside
    }
}
