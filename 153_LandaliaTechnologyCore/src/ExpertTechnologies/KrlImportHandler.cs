/*
 * Tells whether a technology can import a set of KRL statements and, if so, how: responsibility
 * follows from a positive statement count, and Import defers to an optional factory delegate.
 */
using System;

namespace Landalia.TechnologyCore.ExpertTechnologies
{
    public class KrlImportHandler : IKrlImportHandler
    {
        public string ResponsibleInlineFormName { get; set; }

        public IInlineForm Import()
        {
            // Returns null when no ImportHandler delegate has been assigned.
            return ImportHandler?.Invoke();
        }

        public int StatementImportCount { get; set; }
       

        public bool IsResponsible => StatementImportCount > 0;

        public Func<IInlineForm> ImportHandler { get; set; }

        public ITechnology Technology { get; set; }

        /// <summary>
        /// Both factories leave ImportHandler unset, so Import on the result returns null.
        /// </summary>
        public static IKrlImportHandler NotResponsible(ITechnology technology)
        {
            return new KrlImportHandler()
            {
                StatementImportCount = 0,
                Technology = technology
            };
        }

        public static IKrlImportHandler NotResponsible()
        {
            return new KrlImportHandler()
            {
                StatementImportCount = 0
            };
        }
        
    }
}
