/*
 * Builds the KRL fold that opens a spline block. It carries the tool, base and orientation
 * settings that the contained segment folds look up, declares one parameter set under the block's
 * first point index, and emits a single hidden statement holding the SPLINE header line. Text and
 * Parameters are set once in the constructor, while FoldParameter and Statements are recomputed
 * from SplineBlock and firstPointIndex on every read.
 */
using System;
using System.Globalization;
using System.Text;
using BRAVIDOR.KRC.VW.Design.Spline;
using BelneVel.KrcFileLib.Code.KRLDOM;

// ReSharper disable CheckNamespace
namespace BelneVel.VWCodeGenerator.Spline
// ReSharper restore CheckNamespace
{
    /// <summary>
    /// Assemble the fold for splines
    /// </summary>
    public class KrlVwSplineBlockFoldStatement : KrlVwMoveFoldStatement
    {
        #region Init / Dispose

        /// <summary>
        /// Initializes a new instance of the <see cref="KrlVwSplineBlockFoldStatement"/> class.
        /// </summary>
        /// <param name="splineBlock">The spline block.</param>
        /// <param name="splineStatements">The COLLECTIVEFOLD_START - CollectiveFoldEnd KRL statements.</param>
        public KrlVwSplineBlockFoldStatement(SplineBlock splineBlock, KRLStatementCollection splineStatements)
            : base(splineBlock, "SPLINEBLOCK", "BEGIN")
        {
            // Must be assigned before Initialize, which reads it for Text and Parameters.
            this.SplineBlock = splineBlock;
            this.SplineStatements = splineStatements;
            this.Initialize();
            // Overwrites any FoldAttribute set by the base constructor with HexStart and HexEnd.
            this.FoldAttribute = FoldAttributes.HexEnd | FoldAttributes.HexStart;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the spline block.
        /// </summary>
        /// <value>The spline block.</value>
        public SplineBlock SplineBlock { get; private set; }

        /// <summary>
        /// Gets or sets the fold parameter.
        /// </summary>
        /// <value>The fold parameter.</value>
        public override string FoldParameter
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                if (this.Module != null)
                {
                    sb.AppendFormat("%M{0}", this.Module);
                }

                if (this.Command != null)
                {
                    sb.AppendFormat(",%C{0}", "SPLINEBLOCK");
                }

                if (this.Variant != null)
                {
                    sb.AppendFormat(",%V{0}", "BEGIN");
                }

                // An OriConst equal to "ein" in any case gives 32:1, and anything else gives 32:2.
                // The private GetActPointExtension of this class supplies key 51 instead of the 50
                // used by segment folds.
                sb.AppendFormat(",%P 1:SPLINE, 31:OriKst=, 32:{0}, 11:RobWzg=, 12:{1}, 13:Base=, 14:{2}, 19:{3}, 20:{4}, 21:{5}{6}",
                                SplineFoldFunctions.GetOriConstantListNumber(this.SplineBlock.OriConst.SourceString), this.SplineBlock.Tool, SplineBlock.Base, firstPointIndex, secondPointIndex, TriggerIndex, GetActPointExtension());

                return sb.ToString();
            }
        }

        /// <summary>
        /// Gets the spline statements.
        /// </summary>
        /// <value>The spline statements.</value>
        public KRLStatementCollection SplineStatements { get; private set; }

        /// <summary>
        /// Gets the statements.
        /// </summary>
        /// <returns>A collection of <see cref="KRLStatementCollection"/>.</returns>
        public override KRLStatementCollection Statements
        {
            get
            {
                // A new collection is built on every read, so changes made to the returned
                // collection are not kept.
                KRLStatementCollection retVal = new KRLStatementCollection();

                KrlVwHiddenStatement splBlockStatementHidden = new KrlVwHiddenStatement(";%", FoldAttributes.Static,
                    "%MKUKATPVW,%CSPLINE,%VHEADER,%P 1:Block");
                splBlockStatementHidden.Statements.Add(new KRLSnippetStatement("VW(#MPARA_LOGIC,TRUE,,,,,TRUE)"));
                // All settings reference the block's own data. With first point 3 this yields
                // SVEL_CP(P3_BD), STOOLBASE(P3_BD.TOOL_NO,P3_BD.BASE_NO) and
                // SORI_TYP(P3_BD,P3_BD).
                splBlockStatementHidden.Statements.Add(new KRLSnippetStatement(String.Format("SPLINE WITH $VEL=SVEL_CP(P{0}_BD), $JERK=SJERK(), $TOOL=STOOLBASE(P{0}_BD.TOOL_NO,P{0}_BD.BASE_NO), $ACC=SACC_CP(P{0}_BD), $APO=SAPO(P{0}_BD), $IPO_MODE=SIPO_MODE(P{0}_BD.BASE_NO), $LOAD=SLOAD(P{0}_BD.TOOL_NO), $ORI_TYPE=SORI_TYP(P{0}_BD,P{0}_BD)",firstPointIndex)));
                retVal.Add(splBlockStatementHidden);

                return retVal;
            }
        }

        #endregion // Properties

        #region Methods

        /// <summary>
        /// Retrieves the variable declarations.
        /// </summary>
        /// <returns>A collection of <see cref="KRLTypeMember"/>s.</returns>
        public override KRLTypeMemberCollection GetVarDeclarations()
        {
            KRLTypeMemberCollection varDecl = new KRLTypeMemberCollection();
            // Declares one set with velocity fixed at 1750 and ApproxPosRange in the fifth
            // argument. It passes true as the last argument, whereas the segment folds pass false.
            varDecl.Add(Functions.MsplineParaDecl(firstPointIndex, SplineBlock.Tool, SplineBlock.Base, 1750, SplineBlock.ApproxPosRange, 100, 0, this.ConvertBlockOriType(), true));
            return varDecl;
        }
        #endregion // Methods

        #region Private methods

        /// <summary>
        /// Hides rather than overrides the base version, so only calls made inside this class
        /// produce ", 51:Act_P1=P{first}".
        /// </summary>
        private string GetActPointExtension()
        {
            return String.Format(", 51:Act_P1=P{0}", firstPointIndex);
        }

        private string ConvertBlockOriType()
        {
            // A case-insensitive substring test, so any OriConst containing "ein" yields CONSTANT
            // and everything else yields VAR. There is no IGNORE result here, unlike
            // SplineFoldFunctions.ConvertOriType.
            if (SplineBlock.OriConst.SourceString.ToLower().IndexOf("ein", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return "CONSTANT";
            }
            return "VAR";
        }

        private void Initialize()
        {
            this.Text = string.Format("SPLINE OriKst={0} RobWzg={1} Base={2}", this.SplineBlock.OriConst.SourceString,
                                      this.SplineBlock.Tool, this.SplineBlock.Base);
            
            // Keeps a copy of the text as first built.
            this.textWithoutBase = this.Text;
            // Adds eight entries in a fixed order, with labels and values alternating after the
            // leading "SPLINE". Tool and Base are formatted with the invariant culture.
            this.Parameters.AddRange(new[]
        	    {
        			"SPLINE",
        			" OriKst=",
        			this.SplineBlock.OriConst.SourceString,
        			" ACC=",
        			" RobWzg=",
        			this.SplineBlock.Tool.ToString(CultureInfo.InvariantCulture),
        			" Base=",
        			this.SplineBlock.Base.ToString(CultureInfo.InvariantCulture)
        	    });
        }
        #endregion
    }
}
