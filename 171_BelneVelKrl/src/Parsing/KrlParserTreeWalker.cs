/*
 * Converts an ANTLR CommonTree into the KRL model by walking it depth-first and asking a
 * transformer, chosen by each node's token type, to build a model object under the object already
 * built for the parent node. FillModuleFromTree stores the file path and target module in fields,
 * which every transformer and every created element then receive. ParseTree records line and
 * column ranges on each element and widens the parent's ParsedToLine as each child finishes.
 * Transformers come from a preset table keyed by token type; unknown types are located by
 * reflection from the token name and added to the same table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Antlr.Runtime.Tree;
using BelneVel.Krl.Messenger;
using BelneVel.Krl.Parsing.ModelTransformer;

namespace BelneVel.Krl.Parsing
{
    internal class KrlParserTreeWalker
    {
        /// <summary>
        /// Root of the parse tree, given at construction and walked by FillModuleFromTree.
        /// </summary>
        private readonly CommonTree tree;
        private readonly MessageHandler messenger;
        /// <summary>
        /// File path and module of the current walk; set in FillModuleFromTree and copied onto each
        /// transformer before it runs, and the module is also assigned to every created element.
        /// </summary>
        private string file;
        private Module module;

        /// <summary>
        /// One shared transformer instance per token type, reused for every node of that type, so
        /// only per-call data may be put on it. Several entries use one transformer class with
        /// different arguments, e.g. C_Ptp and GC_Ptp both carry BlendingParameters.C_Ptp but go
        /// through the First and Second variants. GetObjectForTree adds reflection-found
        /// transformers here, so the table grows as new token types appear.
        /// </summary>
        readonly Dictionary<int, BaseModelTransformer> transformerOverrides = new Dictionary<int, BaseModelTransformer>() {
             { KrlParser.AND, new ModelTransformerLogicalOperator(OperatorsLogical.And)},
             { KrlParser.OR, new ModelTransformerLogicalOperator(OperatorsLogical.Or)},
             { KrlParser.EXOR, new ModelTransformerLogicalOperator(OperatorsLogical.Exor)},
             { KrlParser.B_AND, new ModelTransformerLogicalOperator(OperatorsLogical.BinaryAnd)},
             { KrlParser.B_OR, new ModelTransformerLogicalOperator(OperatorsLogical.BinaryOr)},
             { KrlParser.B_EXOR, new ModelTransformerLogicalOperator(OperatorsLogical.BinaryExor)},
             { KrlParser.FileAttribUser, new ModelTransformerFileAttribUser()},
             { KrlParser.SplSpl, new ModelTransformerSplineSegment<Spl>()},
             { KrlParser.SplSplLin, new ModelTransformerSplineSegment<SplLin>()},
             { KrlParser.SplSplCirc, new ModelTransformerSplineSegment<SplCirc>()},
             { KrlParser.SplSplPTP, new ModelTransformerSplineSegment<SplPtp>()},
             { KrlParser.SplSplRel, new ModelTransformerSplineSegment<SplRel>()},
             { KrlParser.SplSplPtpRel, new ModelTransformerSplineSegment<SplPtpRel>()},
             { KrlParser.SplSplLinRel, new ModelTransformerSplineSegment<SplLinRel>()},
             { KrlParser.SplSplCircRel, new ModelTransformerSplineSegment<SplCircRel>()},
             { KrlParser.Brake, new ModelTransformerStatement<Brake>()},
             { KrlParser.Circ, new ModelTransformerStatement<Circ>()},
             { KrlParser.Continue, new ModelTransformerStatement<Continue>()},
             { KrlParser.Exit, new ModelTransformerStatement<Exit>()},
             { KrlParser.For, new ModelTransformerStatement<For>()},
             { KrlParser.Goto, new ModelTransformerStatement<Goto>()},
             { KrlParser.Halt, new ModelTransformerStatement<Halt>()},
             { KrlParser.If, new ModelTransformerStatement<If>()},
             { KrlParser.GOTO_LABEL, new ModelTransformerStatement<GotoLabel>()},
             { KrlParser.Lin, new ModelTransformerStatement<Lin>()},
             { KrlParser.Loop, new ModelTransformerStatement<Loop>()},
             { KrlParser.OnErrorProceed, new ModelTransformerStatement<OnErrorProceed>()},
             { KrlParser.Ptp, new ModelTransformerStatement<Ptp>()},
             { KrlParser.Repeat, new ModelTransformerStatement<Repeat>()},
             { KrlParser.Resume, new ModelTransformerStatement<Resume>()},
             { KrlParser.Return, new ModelTransformerStatement<Return>()},
             { KrlParser.Spline, new ModelTransformerStatement<Spline>()},
             { KrlParser.SplinePTP, new ModelTransformerStatement<SplinePtp>()},
             { KrlParser.Switch, new ModelTransformerStatement<Switch>()},
             { KrlParser.WaitFor, new ModelTransformerStatement<WaitFor>()},
             { KrlParser.WaitSec, new ModelTransformerStatement<WaitSec>()},
             { KrlParser.While, new ModelTransformerStatement<While>()},
             { KrlParser.EXT_P, new ModelTransformerDeclaration<ExtP>() },
             { KrlParser.EXT, new ModelTransformerDeclaration<Ext>() },
             { KrlParser.EXT_FCT, new ModelTransformerDeclaration<ExtFct>() },
             { KrlParser.EXT_FCT_P, new ModelTransformerDeclaration<ExtFctP>()},
             { KrlParser.Struc, new ModelTransformerDeclaration<Struc>()},
             { KrlParser.DECL_WITHOUT_PRESET_SRC, new ModelTransformerDeclarationWithoutPresetSrc()},
             { KrlParser.DECL_WITHOUT_PRESET_DAT, new ModelTransformerDeclarationWithoutPresetDat()},
             { KrlParser.DECL_WITH_PRESET, new ModelTransformerDeclaration<DeclarationWithPreset>()},
             { KrlParser.Decl, new ModelTransformerDecl()},
             { KrlParser.Enum, new ModelTransformerEnumeration()},
             { KrlParser.Channel, new ModelTransformerDeclaration<Channel>()},
             { KrlParser.Signal, new ModelTransformerDeclaration<Signal>()},
             { KrlParser.DeclArrayPreset, new ModelTransformerDeclaration<DeclArrayPreset>()},
             { KrlParser.Char, new ModelTransformerSimpleType(BaseTypeEnum.Char)},
             { KrlParser.Bool, new ModelTransformerSimpleType(BaseTypeEnum.Bool)},
             { KrlParser.Int, new ModelTransformerSimpleType(BaseTypeEnum.Integer)},
             { KrlParser.Real, new ModelTransformerSimpleType(BaseTypeEnum.Real)},
             { KrlParser.Pulse, new ModelTransformerCallSpecialName("Pulse")},
             { KrlParser.Copen, new ModelTransformerCallSpecialName("Copen")},
             { KrlParser.Cwrite, new ModelTransformerCallSpecialName("Cwrite")},
             { KrlParser.Cread, new ModelTransformerCallSpecialName("Cread")},
             { KrlParser.CClose, new ModelTransformerCallSpecialName("Cclose")},
             { KrlParser.Swrite, new ModelTransformerCallSpecialName("Swrite")},
             { KrlParser.Sread, new ModelTransformerCallSpecialName("Sread")},
             { KrlParser.CAST_FROM, new ModelTransformerCallSpecialName("Cast_From") },
             { KrlParser.CAST_TO, new ModelTransformerCallSpecialName("Cast_To") },
             { KrlParser.C_Ptp, new ModelTransformerBlendingParameterFirst(BlendingParameters.C_Ptp)},
             { KrlParser.C_Dis, new ModelTransformerBlendingParameterFirst(BlendingParameters.C_Dis)},
             { KrlParser.C_Ori, new ModelTransformerBlendingParameterFirst(BlendingParameters.C_Ori)},
             { KrlParser.C_Vel, new ModelTransformerBlendingParameterFirst(BlendingParameters.C_Vel)},
             { KrlParser.C_Spl, new ModelTransformerBlendingParameterFirst(BlendingParameters.C_Spl)},
             { KrlParser.C_Apx, new ModelTransformerBlendingParameterFirst(BlendingParameters.C_Apx)},
             { KrlParser.GC_Ptp, new ModelTransformerBlendingParameterSecond(BlendingParameters.C_Ptp)},
             { KrlParser.GC_Dis, new ModelTransformerBlendingParameterSecond(BlendingParameters.C_Dis)},
             { KrlParser.GC_Ori, new ModelTransformerBlendingParameterSecond(BlendingParameters.C_Ori)},
             { KrlParser.GC_Vel, new ModelTransformerBlendingParameterSecond(BlendingParameters.C_Vel)},
             { KrlParser.W_START, new ModelTransformerConstVel(ConstVelType.Start)},
             { KrlParser.W_END, new ModelTransformerConstVel(ConstVelType.End)}
        };

        public KrlParserTreeWalker(CommonTree tree,  MessageHandler messenger)
        {
            this.tree = tree;
            this.messenger = messenger;
        }

        public KrlModel Model { get; set; }

        /// <summary>
        /// Fills Module from the CommonTree.
        /// </summary>
        /// <param name="moduleToFill"></param>
        public void FillModuleFromTree(Module moduleToFill, string filePath)
        {
            // These must be set before ParseTree runs, because GetObjectForTree and ParseTree read
            // them for every node.
            file = filePath;
            module = moduleToFill;

            // The root is parsed with the module itself as parent, so the root transformer works
            // on the module; if it returns that same object, ParseTree keeps the parent's column.
            ParseTree(tree, moduleToFill);

            //  Check if the module ends with empty line.
            if (tree.Token.Type == KrlParser.FilePart)
            {
                // The file part ends with a newline when the root has no children or its last
                // child is a NEWLINE token, e.g. children [..., NEWLINE] set Src.EndsWithNewline.
                // The flag is only ever set to true here, never cleared.
                if ((tree.Children == null || tree.Children.Count < 1 || tree.Children.Last().Type == KrlParser.NEWLINE))
                    moduleToFill.Src.EndsWithNewline = true;
            }

            //  Check if the module ends with empty line.
            if (tree.Token.Type == KrlParser.FilePartDat)
            {
                // Same rule for a data file part, setting the flag on Dat instead of Src.
                if (tree.Children == null || tree.Children.Count < 1 || tree.Children.Last().Type == KrlParser.NEWLINE)
                    moduleToFill.Dat.EndsWithNewline = true;
            }
        }

        /// <summary>
        /// Builds the object for commonTree, recurses into its children with that object as their
        /// parent, and then passes the last line reached back up. A parent that is not a KrlElement
        /// gets no line data.
        /// </summary>
        private void ParseTree(CommonTree commonTree, object parent)
        {
            var krlElementParent = parent as KrlElement;
            if (krlElementParent != null)
            {
                // The parent's end line moves to this node's line before the child is built,
                // except for NEWLINE tokens directly under a FilePart, so a trailing blank line
                // does not stretch the file part's range.
                if (!((parent is FilePart) && commonTree.Token != null && commonTree.Token.Type == KrlParser.NEWLINE))
                    krlElementParent.ParsedToLine = commonTree.Line;
            }

            // Null when the token type is 0 or the transformer returns null; such a node's
            // children are then skipped below.
            var child = GetObjectForTree(commonTree, parent);
            var ret = child as KrlElement;
            if (ret != null)
            {
                ret.Module = module;

                //  It's not Module, that has not defined position.
                if (commonTree.Line != 0)
                {
                    // When the transformer hands back its parent, the parent's column is kept, but
                    // its lines are still overwritten.
                    if (!ReferenceEquals(ret, parent))
                        ret.ParsedFromColumn = commonTree.CharPositionInLine;

                    ret.ParsedFromLine = commonTree.Line;
                    // Starts at the node's own line; the recursive calls below raise it as the
                    // children finish.
                    ret.ParsedToLine = commonTree.Line;
                }
            }

            // Children are parsed in order with the new object as parent; a null object drops the
            // whole subtree.
            if (commonTree.Children != null && commonTree.Children.Count > 0 && child != null)
            {
                foreach (var tree_child in commonTree.Children)
                {
                    // Every child is cast to CommonTree, so any other node type raises
                    // InvalidCastException.
                    var tree2 = (CommonTree)tree_child;
                    ParseTree(tree2, child);
                }
            }

            if (ret != null && krlElementParent != null)
            {
                //  last line of NEWLINE in FilePart for Src and Dat is not
                //  added to parent element.
                if (!(parent is FilePart) || commonTree.Token.Type != KrlParser.NEWLINE)
                    krlElementParent.ParsedToLine = ret.ParsedToLine;
            }
        }
   
        /// <summary>
        /// Names the grammar token in the message so the missing transformer can be traced to a
        /// token type.
        /// </summary>
        private static void ThrowCouldNotFindType(CommonTree tree)
        {
            throw new InvalidOperationException("Could not find transformer for " + KrlParser.tokenNames[tree.Type]);
        }

        /// <summary>
        /// Looks up or creates the transformer for a node's token type and returns what it builds.
        /// Token type 0 returns null without calling any transformer.
        /// </summary>
        private object GetObjectForTree(CommonTree commonTree, object parent)
        {
            if (commonTree.Type == 0)
                return null;

            BaseModelTransformer parser; 

            if (transformerOverrides.ContainsKey(commonTree.Type))
                parser = transformerOverrides[commonTree.Type];
            else
            {
                // Fallback lookup by naming convention: token name Xyz gives the class
                // BelneVel.Krl.Parsing.ModelTransformer.ModelTransformerXyz, searched only in the
                // executing assembly.
                var type = Assembly.GetExecutingAssembly().GetType(string.Format("BelneVel.Krl.Parsing.ModelTransformer.ModelTransformer{0}", KrlParser.tokenNames[commonTree.Type]));
                if (type == null)
                {
                    // ThrowCouldNotFindType always throws, so the return after it is never
                    // reached.
                    ThrowCouldNotFindType(commonTree);
                    return null;
                }

                // Needs a public parameterless constructor; a found type that does not derive from
                // BaseModelTransformer gives null and is also rejected.
                parser = Activator.CreateInstance(type) as BaseModelTransformer;

                if (parser == null)
                {
                    ThrowCouldNotFindType(commonTree);
                    return null;
                }

                // Caching means the reflection lookup runs once per token type for each walker.
                transformerOverrides.Add(commonTree.Type, parser);
            }

            // Since instances are shared between nodes and walks, these must be reassigned before
            // every Transform so the transformer sees this walk's module, file and handler.
            parser.Module = module;
            parser.File = file;
            parser.MessageHandler = messenger;
            return parser.Transform(commonTree, parent);
        }
    }
}
