using System.Collections.Generic;
using System.Linq;
using BelneVel.Common.Technology.TechHandler2;
using BelneVel.Common.Technology.TechHandler2.FileWork;
using BelneVel.DraraNor.InlineForms.Configuration;

namespace BelneVel.DraraNor.InlineForms.Helper
{
    /// <summary>
    ///     Inline form blockparamteter
    /// </summary>
    public class SplineBlockInfo
    {
        /// <summary>
        /// Used only by IsBlockbeforeFolgeStart, which lowercases it, so a null file name throws
        /// there.
        /// </summary>
        private readonly string fileName;
        private readonly OpenActions openAction;
        private readonly List<List<FoldModelFold>> splineBlocks;
        private FoldModel foldModel;

        /// <summary>
        ///     Initializes a new instance of the <see cref="SplineBlockInfo" /> class.
        /// </summary>
        /// <param name="module">The module.</param>
        /// <param name="action">The action.</param>
        /// <param name="messages">The messages.</param>
        public SplineBlockInfo(Module module, OpenActions action, Messages messages)
            : this(module.FoldModel, module.LineCursorIsOn, action, messages, module.FileName)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="SplineBlockInfo" /> class.
        /// </summary>
        /// <param name="foldmodel">The foldmodel.</param>
        /// <param name="lineCursorIsOn">The line cursor is on.</param>
        /// <param name="action">The action.</param>
        /// <param name="message">The message.</param>
        /// <param name="filename">The filename.</param>
        public SplineBlockInfo(FoldModel foldmodel, int lineCursorIsOn, OpenActions action, Messages message,
            string filename)
        {
            // Message may be null; every member that shows a message checks for null first.
            Message = message;
            fileName = filename;
            LineCursor = lineCursorIsOn;
            splineBlocks = new List<List<FoldModelFold>>();
            var currentBlock = new List<FoldModelFold>();

            CurrentBlockHeader = null;
            CurrentSplineBlockFolds = null;
            CurrentEndMovement = null;
            CurrentEndBlock = null;
            FoldModelFold tmpEnd = null;

            openAction = action;
            foldModel = foldmodel;
            // CurrentFold is null when no fold covers the cursor line; IsParentEndSpline and
            // IsBlockbeforeFolgeStart then return false.
            CurrentFold = foldModel.GetFoldByLineNumber(LineCursor);
            // This runs before the block scan and only reads CurrentFold, so it does not depend on
            // the block properties set below.
            IsCursorInsideEndMovement = IsParentEndSpline();
            var inBlock = false;
            HasBlockAnyMovement = false;
            // Only top-level folds are scanned. A block runs from the fold whose header marks the
            // block begin up to the first fold that marks the spline end, and both are included.
            foreach (var item in foldModel.TopLevelFolds)
            {
                // The test is "> 0", not ">= 0", so a marker at the very start of the line text is
                // not recognised.
                if (item.StartLine.Text.IndexOf("%MKUKATPVW,%C" + "splineblock".ToUpper() + ",%V" + MovementTypes.BEGIN,
                        System.StringComparison.CurrentCultureIgnoreCase) > 0)
                {
                    inBlock = true;
                }

                if (inBlock)
                {
                    currentBlock.Add(item);
                    // This ",%VS" variant marks the closing movement inside the block; if several
                    // match, the last one wins in tmpEnd.
                    if (item.StartLine.Text.IndexOf("%MKUKATPVW,%C" + "endspline".ToUpper() + ",%VS",
                            System.StringComparison.CurrentCultureIgnoreCase) > 0)
                    {
                        tmpEnd = item;
                    }
                }

                // This test also matches the ",%VS" end-movement line, so that fold is skipped
                // here. The test applies only inside a block.
                if (inBlock && item != tmpEnd && item.StartLine.Text.IndexOf("%MKUKATPVW,%C" + "endspline".ToUpper(),
                        System.StringComparison.CurrentCultureIgnoreCase) > 0)
                {
                    inBlock = false;
                    splineBlocks.Add(currentBlock);

                    // The cursor counts as inside when it is between the first start line and
                    // before the last end line. For example, folds 10..40 cover cursor 10 through
                    // 39 but not 40.
                    if (currentBlock.First().StartLine.LineNumber <= LineCursor
                        && currentBlock.Last().EndLine.LineNumber > LineCursor)
                    {
                        if (tmpEnd == null)
                        {
                            // Without an end movement, a block needs more than header and end fold
                            // to contain a movement: a count of 3 or more.
                            HasBlockAnyMovement = currentBlock.Count > 2;

                            HasEndMovement = false;
                            IsCursorOnLastMovement = false;
                            IsCursorOnEndMovement = false;
                        }
                        else
                        {
                            HasBlockAnyMovement = true;

                            HasEndMovement = true;

                            // Index Count-3 assumes the layout ends with last movement, end
                            // movement and end fold. A block of fewer than 3 folds would throw
                            // here.
                            IsCursorOnLastMovement = currentBlock[currentBlock.Count - 3].StartLine.LineNumber ==
                                                     LineCursor;

                            IsCursorOnEndMovement = LineCursor == tmpEnd.StartLine.LineNumber;
                        }

                        // The Current* properties keep the first matching block only if blocks do
                        // not overlap. A later match overwrites them.
                        CurrentBlockHeader = currentBlock.First();
                        CurrentSplineBlockFolds = new List<FoldModelFold>(currentBlock);
                        CurrentEndMovement = tmpEnd;
                        CurrentEndBlock = currentBlock.Last();
                    }

                    // The list is replaced rather than cleared, because splineBlocks still holds
                    // the old instance.
                    currentBlock = new List<FoldModelFold>();
                    tmpEnd = null;
                }
            }
        }

        /// <summary>
        ///     Gets the current block.
        /// </summary>
        /// <value>
        ///     The current block.
        /// </value>
        public FoldModelFold CurrentBlockHeader { get; private set; }

        /// <summary>
        ///     Gets the current end block.
        /// </summary>
        /// <value>
        ///     The current end block.
        /// </value>
        public FoldModelFold CurrentEndBlock { get; private set; }

        /// <summary>
        ///     Gets the current end movement.
        /// </summary>
        /// <value>
        ///     The current end movement.
        /// </value>
        public FoldModelFold CurrentEndMovement { get; private set; }

        /// <summary>
        ///     Gets the current fold.
        /// </summary>
        /// <value>
        ///     The current fold.
        /// </value>
        public FoldModelFold CurrentFold { get; private set; }

        /// <summary>
        ///     Gets the current spline block folds.
        /// </summary>
        /// <value>
        ///     The current spline block folds.
        /// </value>
        public List<FoldModelFold> CurrentSplineBlockFolds { get; private set; }

        /// <summary>
        ///     Gets a value indicating whether this item has block any movement.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this item has block any movement; otherwise, <c>false</c>.
        /// </value>
        public bool HasBlockAnyMovement { get; private set; }

        /// <summary>
        ///     Gets a value indicating whether this item has end movement.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this item has end movement; otherwise, <c>false</c>.
        /// </value>
        public bool HasEndMovement { get; private set; }

        /// <summary>
        ///     Gets a value indicating whether this item is block allowed.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this item is block allowed; otherwise, <c>false</c>.
        /// </value>
        public bool IsBlockAllowed
        {
            get
            {
                // Outside any spline block, a block instruction is always allowed.
                if (CurrentSplineBlockFolds == null || CurrentSplineBlockFolds.Count == 0)
                {
                    return true;
                }

                // Inside a block, it is allowed only on the end movement line or on the fold just
                // before the end fold. Otherwise a message is shown and false is returned.
                if (CurrentEndMovement != null
                    && CurrentEndMovement.StartLine.LineNumber == LineCursor)
                {
                    return true;
                }

                // Count-2 is the fold before the closing fold, so insertion happens right before
                // the block ends.
                if (CurrentSplineBlockFolds.Count >= 2
                    && CurrentSplineBlockFolds[CurrentSplineBlockFolds.Count - 2].StartLine.LineNumber == LineCursor)
                {
                    return true;
                }

                if (Message != null)
                {
                    Message.ShowMessageFromModule("TPVW", "VwInlineForms#NotAllowedInsideAnSplineFold");
                }

                return false;
            }
        }

        /// <summary>
        ///     Gets a value indicating whether this <see cref="SplineBlockInfo" /> is blockbefore folge start.
        /// </summary>
        /// <value>
        ///     <c>true</c> if blockbefore folge start; otherwise, <c>false</c>.
        /// </value>
        public bool IsBlockbeforeFolgeStart
        {
            get
            {
                if (this.CurrentFold == null)
                {
                    return false;
                }

                if (this.openAction == OpenActions.DoBlockBackward ||
                    this.openAction == OpenActions.DoBlockForward)
                {
                    // For forward or backward block inserts in a file whose name contains "folge",
                    // nothing may go at or before the second top-level fold. IndexOf returns -1
                    // for a fold that is not top level, which also passes this check.
                    if (this.foldModel.TopLevelFolds.IndexOf(this.CurrentFold) <= 1 &&
                        Functions.StringContains(this.fileName.ToLower(), "folge"))
                    {
                        if (this.Message != null)
                        {
                            this.Message.ShowMessageFromModule("TPVW", "VwInlineForms#DoNotInsertBeforeFirstLine");
                            this.Message.ShowMessageFromModule("TPVW",
                                "VwInlineForms#InstructionOnThisPositionNotAllowed");
                        }

                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        ///     Gets a value indicating whether this instance is cursor inside end movement.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance is cursor inside end movement; otherwise, <c>false</c>.
        /// </value>
        public bool IsCursorInsideEndMovement { get; private set; }

        /// <summary>
        ///     Gets a value indicating whether this instance is cursor on end movement.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance is cursor on end movement; otherwise, <c>false</c>.
        /// </value>
        public bool IsCursorOnEndMovement { get; private set; }

        /// <summary>
        ///     Gets a value indicating whether this instance is cursor on last movement.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance is cursor on last movement; otherwise, <c>false</c>.
        /// </value>
        public bool IsCursorOnLastMovement { get; private set; }

        /// <summary>
        ///     Gets a value indicating whether this item is end spline movement allowed.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this item is end spline movement allowed; otherwise, <c>false</c>.
        /// </value>
        public bool IsEndSplineMovementAllowed
        {
            get
            {
                // An end movement may be added only inside a block that has none yet, with the
                // cursor on the fold just before the end fold.
                if (CurrentSplineBlockFolds == null || CurrentSplineBlockFolds.Count == 0)
                {
                    return false;
                }

                if (CurrentEndMovement != null)
                {
                    return false;
                }

                if (CurrentSplineBlockFolds.Count >= 2
                    && CurrentSplineBlockFolds[CurrentSplineBlockFolds.Count - 2].StartLine.LineNumber == LineCursor)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        ///     Gets a value indicating whether this item is spline movement allowed.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this item is spline movement allowed; otherwise, <c>false</c>.
        /// </value>
        public bool IsSplineMovementAllowed
        {
            get
            {
                // Spline movements are allowed anywhere inside a block except on its end movement
                // line.
                if (CurrentSplineBlockFolds == null || CurrentSplineBlockFolds.Count == 0)
                {
                    return false;
                }

                if (CurrentEndMovement != null
                    && CurrentEndMovement.StartLine.LineNumber == LineCursor)
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        ///     Gets the line cursor.
        /// </summary>
        /// <value>
        ///     The line cursor.
        /// </value>
        public int LineCursor { get; private set; }

        /// <summary>
        ///     Gets the spline blocks.
        /// </summary>
        /// <value>
        ///     The spline blocks.
        /// </value>
        public List<List<FoldModelFold>> SplineBlocks
        {
            get
            {
                return splineBlocks;
            }
        }

        private Messages Message { get; set; }

        /// <summary>
        ///     Gets the spline folds.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns>The spline list.</returns>
        public List<FoldModelFold> GetSplineFolds(int index)
        {

            // A negative index throws rather than returning null.
            if (SplineBlocks != null && SplineBlocks.Count > index)
            {
                return SplineBlocks[index];
            }

            return null;
        }

        private bool IsParentEndSpline()
        {
            if (this.CurrentFold == null)
            {
                return false;
            }

            var lineString = this.CurrentFold.StartLine.Text;

            // Parent is dereferenced without a check, so CurrentFold must have a parent.
            var lineStringParent = this.CurrentFold.Parent.StartLine.Text;

            // Matches both end-spline markers, so the cursor counts as inside the end movement
            // when on it or directly in a child fold of it.
            string tmpString = "%MKUKATPVW,%C" + "endspline".ToUpper() + ",%V";
            if (!string.IsNullOrEmpty(lineString) && lineString.IndexOf(tmpString, System.StringComparison.CurrentCultureIgnoreCase) > 0)
            {
                return true;
            }

            if (!string.IsNullOrEmpty(lineStringParent) &&
                lineStringParent.IndexOf(tmpString, System.StringComparison.CurrentCultureIgnoreCase) > 0)
            {
                return true;
            }

            return false;
        }
    }
}
