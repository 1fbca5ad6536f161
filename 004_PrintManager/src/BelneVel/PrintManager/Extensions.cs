/*
 * Provides a PrintTicket extension that returns the page size oriented the way the page will be
 * printed, so callers get width and height already swapped for landscape tickets.
 */
using System;
using System.Printing;
using System.Windows;

namespace BelneVel.PrintManager
{
    internal static class Extensions
    {
        #region PrintTicket

        /// <summary>
        /// Get current Paper Size form a PrintTicket.
        /// </summary>
        /// <param name="printTicket"></param>
        /// <returns>Paper Size</returns>
        internal static Size GetPageSize(this PrintTicket printTicket)
        {
            // Both media dimensions are nullable, so a ticket missing either one is rejected with
            // ArgumentNullException before the Value reads below are reached.
            if (printTicket.PageMediaSize.Width == null || printTicket.PageMediaSize.Height == null)
            {
                throw new ArgumentNullException("printTicket");
            }
            // Both landscape orientations swap the media dimensions: a media size of 800 by 1100
            // with Landscape returns Size(1100, 800), while Portrait returns Size(800, 1100).
            if (printTicket.PageOrientation == PageOrientation.Landscape || printTicket.PageOrientation == PageOrientation.ReverseLandscape)
            {
                return new Size(printTicket.PageMediaSize.Height.Value, printTicket.PageMediaSize.Width.Value);
            }
            return new Size(printTicket.PageMediaSize.Width.Value, printTicket.PageMediaSize.Height.Value);
        }

        #endregion
    }
}
