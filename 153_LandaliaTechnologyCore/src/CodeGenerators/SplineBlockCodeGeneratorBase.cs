/*
 * Builds the code for a spline block while also acting as the collection of its element
 * generators. Generation writes a hidden fold holding the block parameters and the header line
 * with its WITH assignments, then each element's code, then a hidden fold holding ENDSPLINE. A
 * result object, recreated by the initialization callback, records the start snapshot, every
 * element's code and the end part, which CreateCodeGeneratorResult completes from the final text.
 * A fold text callback builds the one-line summary. Adding or removing elements switches their
 * RunsInsideBlock flag.
 */
using Landalia.TechnologyCore.Utils;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Landalia.TechnologyCore.CodeGenerators
{
    /// <summary>
    /// Enumeration, counting and copying go straight to the inner list in insertion order, which is
    /// also the order in which element code is emitted.
    /// </summary>
    public abstract class SplineBlockCodeGeneratorBase : ExtendableInlineFormCodeGenerator, ISplineBlockCodeGenerator, IInlineFormCodeGenerator, IParameterValidationContext, IParameterContainer, ICollection<ISplineElementCodeGenerator>, IEnumerable<ISplineElementCodeGenerator>, IEnumerable
    {

        /// <summary>
        /// Holds the pieces of the current generation. A fresh instance is created at each
        /// initialization, so results from one run do not carry into the next.
        /// </summary>
        private SplineBlockCodeGeneratorResult result;

        /// <summary>
        /// Motion keyword for the code line; CreateVariables also checks it to decide whether
        /// PTP-style block variables are created.
        /// </summary>
        protected abstract string GetMotion();

        protected abstract string GetMotionForFold();

        protected abstract string GetMovementDataName();

        protected IList<ISplineElementCodeGenerator> ElementGenerators { get; } = new List<ISplineElementCodeGenerator>();        

        protected SplineBlockCodeGeneratorBase(IDictionary<string, ICommandParameter> parameters) : base(parameters)
        {
            // These registrations tie the result reset, the fold text, variable creation and the
            // ENDSPLINE suffix on the end fold keyword into the shared generation steps.
            RegisterInitializationCallback(CreateNewResult);
            RegisterFoldTextCallback(GenerateFoldText);
            RegisterVariableCreationCallback(CreateVariables);            
            RegisterCallback("endfold|keyword", AddEndSplineToFoldEnd);
        }

        private void CreateNewResult(ICodeGenerationInitializationContext context) => result = new SplineBlockCodeGeneratorResult();

        public IEnumerator<ISplineElementCodeGenerator> GetEnumerator()
        {
            return ElementGenerators.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Add(ISplineElementCodeGenerator item)
        {
            if (item == null)
                throw new ArgumentNullException(nameof(item));

            // The element is marked before it is stored, so it switches to its in-block behaviour;
            // e.g. SLIN and SCIRC then skip their frame data variable.
            item.RunsInsideBlock = true;
            ElementGenerators.Add(item);
        }

        public void Clear()
        {
            // Each element is released from block mode before the list is emptied, so it generates
            // standalone code afterwards.
            foreach (ISplineElementCodeGenerator element in ElementGenerators)
            {
                element.RunsInsideBlock = false;
            }
            ElementGenerators.Clear();
        }

        public bool Contains(ISplineElementCodeGenerator item)
        {
            return ElementGenerators.Contains(item);
        }

        public void CopyTo(ISplineElementCodeGenerator[] array, int arrayIndex)
        {
            ElementGenerators.CopyTo(array, arrayIndex);
        }

        public bool Remove(ISplineElementCodeGenerator item)
        {
            if (item == null)
                throw new ArgumentNullException(nameof(item));

            // Only a removed element has its flag reset; an element not in the list is left
            // untouched, and false is returned.
            bool success = ElementGenerators.Remove(item);
            if (success)
            {
                item.RunsInsideBlock = false;
            }

            return success;
        }

        public int Count => ElementGenerators.Count;

        public bool IsReadOnly => ElementGenerators.IsReadOnly;

        protected void AppendAssignment(ICodeGenerationContext context, string variable, string value)
        {
            AppendAssignment(context, variable, value, ", ");
        }

        /// <summary>
        /// At this point BlockEnd holds the snapshot taken just before the end fold was written, so
        /// its length marks where the end part starts in the final code. E.g. a 120-character
        /// snapshot in 160-character code leaves the last 40 characters as BlockEnd. ReplaceContent
        /// must have run in this generation first.
        /// </summary>
        protected override ICodeGeneratorResult CreateCodeGeneratorResult(string code)
        {
            result.Code = code;
            result.BlockEnd = code.Substring(result.BlockEnd.Length);
            return result;
        }

        protected void AppendAssignment(ICodeGenerationContext context, string variable, string value, string separator)
        {
            using (ICodeGenerationContext scope = context.CreateScope("variable"))
            {                
                // A null or whitespace separator is omitted, which lets the first assignment sit
                // directly after "WITH ".
                if (!string.IsNullOrWhiteSpace(separator))
                {
                    scope.AppendInScope("separator", separator);
                }
                scope.AppendInScope("name", variable);
                scope.AppendInScope("equal", " = ");
                scope.AppendInScope("value", value);
            }
        }
        protected virtual void AppendAssignments(ICodeGenerationContext context)
        {
            // With block point P1, movement data M1 and velocity text v, the output starts "$VEL =
            // SVEL_CP(v, , M1), $TOOL = STOOL2(FP1), $BASE = SBASE(FP1.BASE_NO)".
            string blockPointName = context.Parameters.GetSplineBlockPointName();
            string movementdata = context.GetMovementDataName();

            // Only $VEL passes a null separator because it is the first assignment after WITH;
            // every later one is prefixed with ", ".
            AppendAssignment(context, "$VEL", $"SVEL_CP({GetVelocityAsString(null)}, , {movementdata})", null);
            AppendAssignment(context, "$TOOL", $"STOOL2(F{blockPointName})");
            AppendAssignment(context, "$BASE", ComputeBaseValue(blockPointName));
            AppendAssignment(context, "$IPO_MODE", $"SIPO_MODE(F{blockPointName}.IPO_FRAME)");
            AppendAssignment(context, "$LOAD", $"SLOAD(F{blockPointName}.TOOL_NO)");
            AppendAssignment(context, "$ACC", $"SACC_CP({movementdata})");
            AppendAssignment(context, "$APO", $"SAPO({movementdata})");
            AppendAssignment(context, "$ORI_TYPE", $"SORI_TYP({movementdata})");
            AppendAssignment(context, "$CIRC_TYPE", $"SCIRC_TYP({ movementdata})");
            AppendAssignment(context, "$JERK", $"SJERK({movementdata})");
            AppendAssignment(context, "$COLLMON_TOL_PRO[1]", "USE_CM_PRO_VALUES(0)");
            // Sync assignments come last and are written only when motion sync data exists.
            AppendMotionSync(context);
        }

        public void AppendMotionSync(ICodeGenerationContext context)
        {
            MotionSync motionSync = GetParameterValue<MotionSync>("MotionSync",
                p => null);
            if (motionSync != null)
            {
                // The sync id is written as a quoted string, and the sync list is rendered through
                // KrlBitMask.
                AppendAssignment(context, "$Sync_Id[]", $"\"{motionSync.SyncId}\"");
                AppendAssignment(context, "$Sync_List", new KrlBitMask(motionSync.SyncList).ToString());
            }
        }
        
        protected virtual string ComputeBaseValue(string blockPointName)
        {
            // The base type defaults to NORMAL when absent and is compared ignoring case. E.g.
            // "ek" gives the EK form with root, type and offset, LK adds the address, and any
            // other value gives SBASE(F<point>.BASE_NO).
            string baseType = GetParameterValue<string>("BaseType", p => "NORMAL");
            if (string.Equals(baseType, "EK", StringComparison.OrdinalIgnoreCase))
            {
                return
                    $"EK(K_ROOT(F{blockPointName}.BASE_NO), K_TYPE(F{blockPointName}.BASE_NO), K_OFFS(F{blockPointName}.BASE_NO))";
            }
            if (string.Equals(baseType, "LK", StringComparison.OrdinalIgnoreCase))
            {
                return
                    $"LK(K_ROOT(F{blockPointName}.BASE_NO), K_ADDR(F{blockPointName}.BASE_NO), K_OFFS(F{blockPointName}.BASE_NO), K_TYPE(F{blockPointName}.BASE_NO))";
            }
            return $"SBASE(F{blockPointName}.BASE_NO)";
        }

        protected virtual string GetVelocityAsString(int? format)
        {
            // Called with a null format; the delegate supplies 2 as the fallback value.
            return
                ParameterDictionary.GetPathVelocityAsString(format, () => 2d);
        }

        protected void AppendSplineBlockStart(ICodeGenerationContext context)
        {
            // The motion keyword is followed on the same line by the WITH assignments.
            context.AppendInScope("motion", GetMotion());
            AppendAssignmentsInternal(context);
        }

        protected virtual void CreateVariables(IVariableGenerationContext context)
        {
            // For SPLINE this passes false; only a motion text starting with PTP, in any case,
            // passes true.
            context.CreateSplineBlockVariablesFor(GetMotion().StartsWith("PTP", StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// A parameter counts as enabled whenever it has a value, regardless of its name.
        /// </summary>
        protected override bool IsParameterEnabled(ICommandParameter parameter) => parameter.Value != null;

        protected override void ReplaceContent(ICodeGenerationContext context)
        {
            // Order matters: the start snapshot is taken after the start fold and the end snapshot
            // before the end fold, so the element code lies between them.
            GenerateBlockStart(context);
            AppendElements(context);
            GenerateBlockEnd(context);
        }

        private void GenerateBlockEnd(ICodeGenerationContext context)
        {
            // This snapshot must be taken before the end fold is appended, because
            // CreateCodeGeneratorResult uses its length to cut the end part out of the final code.
            result.BlockEnd = context.CreateSnapshot();
            using (ICodeGenerationContext scope = context.CreateScope("hiddenParamsEndFold"))
            {
                scope.AppendLine(";FOLD ;%{H}");
                AppendSplineBlockEnd(scope);
                scope.AppendLine(";ENDFOLD");
            }
        }

        private void GenerateBlockStart(ICodeGenerationContext context)
        {
            using (ICodeGenerationContext scope = context.CreateScope("hiddenParamsFold"))
            {
                scope.AppendLine(";FOLD ;%{H}");
                AppendParametersFold(scope);
                AppendSplineBlockStart(scope);
                scope.AppendLine(";ENDFOLD");
            }
            // The snapshot after the start fold records everything up to and including the block
            // header.
            result.BlockStart = context.CreateSnapshot();
        }

        private static void AppendBaseToFold(ICodeGenerationContext foldTextScope)
        {
            using (ICodeGenerationContext scope = foldTextScope.CreateScope("base"))
            {
                scope.AppendInScope("separator", " ");
                scope.AppendInScope("label", "Base");
                scope.AppendInScope("braceOpen", "[");
                // The index is always written; a colon and the name follow only when the name is
                // not blank, e.g. " Base[2]:table" or just " Base[2]".
                scope.AppendInScope("index", scope.Parameters.GetBaseIndex().ToString());
                scope.AppendInScope("braceClose", "]");
                string baseName = scope.Parameters.GetBaseName();
                if (!string.IsNullOrWhiteSpace(baseName))
                {
                    scope.AppendInScope("colon", ":");
                    scope.AppendInScope("name", baseName);
                }
            }
        }

        private static void AppendCollisionDetectionToFold(ICodeGenerationContext foldTextScope)
        {
            int collisionDetectionNumber = foldTextScope.Parameters.GetCollisionDetectionSetNumber();
            // Set numbers of zero or below add no collision detection text; set 3 named "x" gives
            // " ColDetect[3]:x".
            if (collisionDetectionNumber > 0)
            {
                using (ICodeGenerationContext scope = foldTextScope.CreateScope("collisionDetection"))
                {
                    scope.AppendInScope("separator", " ");
                    scope.AppendInScope("index", $"ColDetect[{collisionDetectionNumber}]");
                    string baseName = foldTextScope.Parameters.GetCollisionDetectionSetName();
                    if (!string.IsNullOrWhiteSpace(baseName))
                    {
                        scope.AppendInScope("colon", ":");
                        scope.AppendInScope("name", baseName);
                    }
                }
            }
        }

        private static void AppendExternalTcpToFold(ICodeGenerationContext foldTextScope)
        {
            // Adds " extTCP" only when the external TCP flag is set.
            if (foldTextScope.Parameters.IsExternalTcp())
            {
                using (ICodeGenerationContext scope = foldTextScope.CreateScope("externalTcp"))
                {
                    scope.AppendInScope("separator", " ");
                    scope.AppendInScope("label", "extTCP");
                }
            }
        }

        private static void AppendToolToFold(ICodeGenerationContext foldTextScope)
        {
            using (ICodeGenerationContext scope = foldTextScope.CreateScope("tool"))
            {
                scope.AppendInScope("separator", " ");
                scope.AppendInScope("label", "Tool");
                scope.AppendInScope("braceOpen", "[");
                scope.AppendInScope("index", scope.Parameters.GetToolIndex().ToString());
                scope.AppendInScope("braceClose", "]");
                string toolName = scope.Parameters.GetToolName();
                if (!string.IsNullOrWhiteSpace(toolName))
                {
                    scope.AppendInScope("colon", ":");
                    scope.AppendInScope("name", toolName);
                }
            }
        }


        private void AddEndSplineToFoldEnd(ICodeGenerationContext splineEndFoldContext)
        {
            // Appended to the end fold keyword scope, so the visible fold end reads ENDSPLINE.
            splineEndFoldContext.Append(" ENDSPLINE ;%{V}");
        }

        private void AppendAssignmentsInternal(ICodeGenerationContext context)
        {
            using (ICodeGenerationContext scope = context.CreateScope("assignments"))
            {
                // Produces " WITH " before the first assignment; the line break is added after the
                // scope closes, outside it.
                scope.Append(" ");
                scope.AppendInScope("with", "WITH");
                scope.Append(" ");
                AppendAssignments(scope);
            }
            context.AppendLine();
        }

        private void AppendBlendingToFold(ICodeGenerationContext foldTextScope)
        {
            // Without blending, no CONT appears in the fold.
            if (!ParameterDictionary.IsBlendingEnabled()) return;

            using (ICodeGenerationContext scope = foldTextScope.CreateScope("blending"))
            {
                scope.AppendInScope("separator", " ");
                scope.AppendInScope("keyword", "CONT");
            }
        }

        private void AppendElements(ICodeGenerationContext context)
        {
            foreach (ISplineElementCodeGenerator element in ElementGenerators)
            {
                // Every element generates with the block's environment, and its code is added both
                // to the text and to the result's element list. The local variable shadows the
                // field, hence this.result.
                ICodeGeneratorResult result = element.GenerateCode(context.Environment);
                context.AppendLine(result.Code);
                this.result.Elements.Add(result.Code);
            }
        }

        private void AppendMovementDataToFold(ICodeGenerationContext foldTextScope)
        {
            using (ICodeGenerationContext scope = foldTextScope.CreateScope("movementData"))
            {
                scope.AppendInScope("separator", " ");
                scope.AppendInScope("name", GetMovementDataName());
            }
        }

        private void AppendSplineBlockEnd(ICodeGenerationContext context)
        {
            using (ICodeGenerationContext scope = context.CreateScope("endspline"))
            {
                scope.AppendInScope("keyword", "ENDSPLINE");
                // With blending the end line reads "ENDSPLINE C_Spl"; otherwise it is just
                // ENDSPLINE.
                if (context.Parameters.IsBlendingEnabled())
                {
                    scope.AppendInScope("separator", " ");
                    scope.AppendInScope("blending", "C_Spl");
                }
                scope.AppendLine();
            }
        }

        private void AppendTargetPointToFold(ICodeGenerationContext foldTextScope)
        {
            using (ICodeGenerationContext scope = foldTextScope.CreateScope("target"))
            {
                scope.AppendInScope("separator", " ");
                scope.AppendInScope("point", ParameterDictionary.GetSplineBlockPointName());
            }
        }

        protected virtual void AppendSyncDataToFold(ICodeGenerationContext foldTextScope)
        {
            // Without motion sync data nothing is added; otherwise the sync object writes its own
            // fold text.
            MotionSync motionSync = GetParameterValue<MotionSync>("MotionSync", p => null);
            if (motionSync == null)
                return;

            motionSync.AppendToFold(foldTextScope, false);
        }

        protected virtual void AppendVelocityToFold(ICodeGenerationContext foldTextScope)
        {
            using (ICodeGenerationContext scope = foldTextScope.CreateScope("velocity"))
            {
                scope.AppendInScope("separator", " ");
                scope.AppendInScope("label", "Vel");
                scope.AppendInScope("equal", "=");
                // The value uses the same fallback of 2 as the code line. The unit is read from
                // the PathVelocity entry, which this line expects to find in the dictionary.
                scope.AppendInScope("value",
                    ParameterDictionary.GetPathVelocityAsString(() => 2d));
                scope.AppendInScope("unit", $" {ParameterDictionary["PathVelocity"].GetUnit()}");
            }
        }

        private void GenerateFoldText(ICodeGenerationContext foldTextScope)
        {
            // Parts are appended in this order, so the summary reads motion, target, CONT,
            // velocity, movement data, sync, tool, base, extTCP and collision detection.
            // Reordering the calls reorders the summary.
            foldTextScope.AppendInScope("motion", GetMotionForFold());
            AppendTargetPointToFold(foldTextScope);
            AppendBlendingToFold(foldTextScope);
            AppendVelocityToFold(foldTextScope);
            AppendMovementDataToFold(foldTextScope);
            AppendSyncDataToFold(foldTextScope);
            AppendToolToFold(foldTextScope);
            AppendBaseToFold(foldTextScope);
            AppendExternalTcpToFold(foldTextScope);
            AppendCollisionDetectionToFold(foldTextScope);
        }
    }
}
