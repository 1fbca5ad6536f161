using System;
using BelneVel.Common.ApplicationServices.CodeEdit;
using BelneVel.DraraNor.InlineForms.Configuration;
using BelneVel.DraraNor.InlineForms.Interfaces;

namespace BelneVel.DraraNor.InlineForms.Helper
{
    /// <summary>
    /// Pairs one line of code text with its real line number in the procedure file, so a line found
    /// by inspecting the text can be traced back to its line.
    /// </summary>
    public class BlockStringItem
    {
        /// <summary>
        /// Create string including line number
        /// </summary>
        /// <param name="text">Block string</param>
        /// <param name="number">Real code line number</param>
        public BlockStringItem(string text, int number)
        {
            // Both values are fixed at construction; the get-only properties cannot change
            // afterwards.
            BlockString = text;
            LineNumber = number;
        }

        /// <summary>
        /// String that should be proved to be movement line.
        /// </summary>
        public string BlockString  { get; }

        /// <summary>
        /// Line Number in the procedure file
        /// </summary>
        public int LineNumber { get; }
    }
}
