using BelneVel.Krl.Contexts;
using BelneVel.Krl.Interfaces;
using BelneVel.Krl.Serialization;
using System;


namespace BelneVel.Krl
{
    /// <summary>
    /// Geometric expression as simple expression combined becomes a geometric expression.
    /// <see cref="ExpressionGeometricSimple"/> is the direct equivalent.
    /// </summary>
    public class ExpressionGeometricSimpleId : ExpressionGeometricSimple
    {
        #region Constructors (4)

        /// <summary>
        /// Constructor expecting <paramref name="name"/>, that is basically the string name of <see cref="BelneVel.Krl.Id"/>.
        /// <see cref="IdReference.Module"/> isn't included in this constructor.
        /// </summary>
        /// <param name="name"></param>
        public ExpressionGeometricSimpleId(string name)
            : this(new IdReference(name))
        {
        }

        /// <summary>
        /// Constructor expecting a <paramref name="id"/> as value and casting it to a <see cref="IdReference"/> instance.
        /// </summary>
        /// <param name="id"></param>
        public ExpressionGeometricSimpleId(Id id)
            : this(new IdReference(id))
        {                        
        }

        /// <summary>
        /// Constructor expecting an <paramref name="idRef"/> as value.
        /// </summary>
        /// <param name="idRef"></param>
        public ExpressionGeometricSimpleId(IdReference idRef)
        {
            // The reference is stored as given, so a null idRef is accepted here and only fails
            // later in ToKrl.
            IdReference = idRef;
        }

        /// <summary>
        /// Parameterless constructor.
        /// </summary>
        public ExpressionGeometricSimpleId()
        {
            
        }

        #endregion

        #region Properties (1)

        /// <summary>
        /// The idref of the expression.
        /// </summary>
        public IdReference IdReference { get; set; }

        #endregion

        #region Methods (1)

        /// <summary>
        /// Outputs the data as equivalent KRL string representation.
        /// </summary>
        /// <returns></returns>
        public override string ToKrl(Version version, IndentationCounter indentationCounter)
        {
            // Rendering is delegated entirely to the reference, so an expression built with the
            // parameterless constructor throws here until IdReference is set.
            return IdReference.ToKrl(version, indentationCounter);
        }

        #endregion
    }
}
