/*
 * Enumerations for adorner positions, the arrangement reference, free positions and element sides,
 * plus an interface exposing the names and tooltips of four ports on bottom, left, right and top.
 */
namespace BelneVel.MadaConfiguration.WorkVisual.View.CabinetConfiguration
{
    public enum AdornerPositions
    {
        Bottom,
        Top,
        Left,
        Right
    }
    public enum ArrangementReference
    {
        Center,
        LeftSide
    }
    public enum FreePositions
    {
        TopRight, TopLeft, MiddleLeft, MiddleRight, BottomRight, BottomLeft
    }

    public interface IDtmViewModel
    {
        string BottomPort { get; }
        string LeftPort { get; }
        string RightPort { get; }
        string TopPort { get; }
        string TopPortTooltip { get; }
        string BottomPortTooltip { get; }
        string LeftPortTooltip { get; }
        string RightPortTooltip { get; }
    }

    public enum Side
    {
        /// <summary>
        /// Unknown is 0, so an unset Side field reads as Unknown; the real sides count from 1.
        /// </summary>
        Unknown = 0,
        Bottom = 1,
        Top = 2,
        Left = 3,
        Right = 4
    }
}
