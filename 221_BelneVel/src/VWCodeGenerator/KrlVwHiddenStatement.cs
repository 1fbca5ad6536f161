/*
 * Defines a fold statement whose title can carry a hidden marker, plus a helper that declares an
 * E6POS point variable together with its initial values.
 */
using System;
using System.Globalization;
using System.Text;

using BRAVIDOR.KRC.VW.Design;
using BelneVel.KrcFileLib.Code.KRLDOM;


namespace BelneVel.VWCodeGenerator
{
    public partial class KrlVwHiddenStatement : KRLFoldStatement
    {

        public KrlVwHiddenStatement() : base(String.Empty, FoldAttributes.Hidden, String.Empty)
        {
        }
       
        public KrlVwHiddenStatement(string text, FoldAttributes attributes, string parameter)
            : base(text, attributes, parameter)
        {
        }

        /// <summary>
        /// The title is Text, then "{H}" whenever the fold attribute is anything other than None,
        /// then FoldParameter. The parameterless constructor uses Hidden, so a statement built with
        /// it carries the marker.
        /// </summary>
        public override string FoldTitel
        {
            get
            {
                StringBuilder foldTitel = new StringBuilder();

                foldTitel.Append(Text);
                if (FoldAttribute != FoldAttributes.None)
                {
                    foldTitel.Append("{H}");
                }
                foldTitel.Append(FoldParameter);

                return foldTitel.ToString();
            }
        }

        public KRLMemberVariable E6PosDecl(E6Pos e6pos, int pointNumber)
        {
            KRLMemberVariable e6PosDecl = new KRLMemberVariable("DECL E6POS", String.Format("P{0}", pointNumber));

            // Builds the variable P<pointNumber>, for example P3, with an initializer of the form
            // {X …,E6 …}. The braces are passed in as arguments 14 and 15 because literal braces
            // in a format string would need escaping, and the invariant culture keeps a period as
            // the decimal separator.
            e6PosDecl.InitExpression = new KRLSnippetExpression(String.Format(CultureInfo.InvariantCulture, "{14}X {0},Y {1},Z {2},A {3},B {4},C {5},S {6},T {7},E1 {8},E2 {9},E3 {10},E4 {11},E5 {12},E6 {13}{15}",
                e6pos.X, e6pos.Y, e6pos.Z, e6pos.A, e6pos.B, e6pos.C, e6pos.S, e6pos.T, e6pos.E1, e6pos.E2, e6pos.E3, e6pos.E4, e6pos.E5, e6pos.E6, "{", "}"));

            return e6PosDecl;
        }
    }
}
