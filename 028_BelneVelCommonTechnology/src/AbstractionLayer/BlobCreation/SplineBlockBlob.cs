using System.Collections.Generic;
using BelneVel.Common.Technology.AbstractionLayer.BlobCreation.Visitors.Interfaces;
using BelneVel.Krl;

namespace BelneVel.Common.Technology.AbstractionLayer.BlobCreation
{
    /// <summary>
    /// Blob for a whole spline block; SplineEntries is a working copy of the spline's entries.
    /// </summary>
    public class SplineBlockBlob : BlobBase
    {
        /// <summary>
        /// List of child blobs representing all movements of the spline block
        /// </summary>
        public List<MovementBlob> Movements { get; set; }

        /// <summary>
        /// List of spline entries (e.g Spline Commands like SPL, SPTP, SLIN, etc.)
        /// </summary>
        public List<Statement> SplineEntries { get; set; }

        /// <summary>
        /// Gets the complete list of all statments that belong to this spline block
        /// </summary>
        public override List<Statement> Statements
        {
            get
            {
                var spline = this.DefiningStatement as Spline;
                if (spline == null)
                {
                    throw new System.InvalidOperationException("No Spline in SplineBlob");
                }
                // Each read writes SplineEntries back into the spline. Entries that are not
                // SplineEntry become null.
                spline.Entries = SplineEntries.ConvertAll(s => s as SplineEntry);
                return base.Statements;
            }
        }

        /// <summary>
        /// Accept <see cref="ISplineBlobVisitor"/>
        /// </summary>
        public void Accept(ISplineBlobVisitor visitor)
        {
            visitor.Visit(this);
        }

        /// <summary>
        /// Accept <see cref="IGenericSplineBlobVisitor{T}"/>
        /// </summary>
        public T Accept<T>(IGenericSplineBlobVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }
    }   
}
