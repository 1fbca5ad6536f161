using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using BelneVel.Common.Technology.TechHandler2.FileWork;
using BelneVel.Common.Technology.TechHandler2;
using BelneVel.VWCodeGenerator;
using BelneVel.DraraNor.InlineForms.Helper;
using Functions = BelneVel.DraraNor.InlineForms.Helper.Functions;

namespace BelneVel.DraraNor.InlineForms.Step
{
    /// <summary>
    /// Helperclass that represents the fold structure inside makro
    /// </summary>
    public class MakroStepFoldInfo
    {
        /// <summary>
        /// Regex describes a makro step
        /// </summary>
        public static readonly Regex StepRegex = new Regex(@"^(?<begin>\s*;FOLD\s*Schritt\s*)(?<StepNo>\d+)(?<end>\s*.*$)", RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace | RegexOptions.IgnoreCase);

        /// <summary>
        /// Reference to current parent
        /// </summary>
        public readonly MakroStepInlineform parent;

        // Helper list for step numbers
        private List<int> stepNumbers;

        /// <summary>
        /// constructor of helper class
        /// </summary>
        /// <param name="parent">current parent</param>
        public MakroStepFoldInfo(MakroStepInlineform parent)
        {
            // The step list is built lazily on first access and then cached. It is not rebuilt if
            // the module's folds change later.
            this.parent = parent;
            stepNumbers = null;
        }

        /// <summary>
        /// tells that current cursor is before first step fold
        /// </summary>
        public bool IsSPSBeforeMakroBegin
        {
            // Index 1 is the first step fold, so index 0 must be a leading fold that is not a
            // step. The property throws if fewer than two top-level folds exist.
            get { return parent.Module.FoldModel.TopLevelFolds[1].StartLine.LineNumber > parent.Module.LineCursorIsOn; }
        }

        /// <summary>
        /// tells that current cursor is beyond last step number and in hidden fold area
        /// </summary>
        public bool IsSPSInMakroAfterHiddenFold
        {
            get 
            {
                var tlf = parent.Module.FoldModel.TopLevelFolds;
                // The last top-level fold is the hidden trailing area. The cursor counts as inside
                // it from that fold's start line onward.
                var last = tlf[tlf.Count - 1];
                return last.StartLine.LineNumber <= parent.Module.LineCursorIsOn; 
            }
        }
       
        /// <summary>
        /// tells that current cursor is inside the first step fold
        /// </summary>
        public bool IsCursorOnFirstStep
        {
            get
            {
                // Both bounds are inclusive, so the cursor on the FOLD or ENDFOLD line of step 1
                // counts as on the first step.
                if (parent.Module.LineCursorIsOn >= parent.Module.FoldModel.TopLevelFolds[1].StartLine.LineNumber &&
                    parent.Module.LineCursorIsOn <= parent.Module.FoldModel.TopLevelFolds[1].EndLine.LineNumber)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Gets list of found step numbers inside makro
        /// </summary>
        public List<int> StepNumbers
        {
            get
            {
                if (stepNumbers == null)
                {
                    stepNumbers = new List<int>();
                    foreach (FoldModelFold fold in parent.Module.FoldModel.TopLevelFolds)
                    {
                        // Only the start line of each top-level fold is tested. Step folds nested
                        // deeper are not collected.
                        Match m = StepRegex.Match(fold.StartLine.Text);
                        int stepNo = 1;

                        // Folds whose start line is not "FOLD Schritt <n>" add nothing, so the
                        // list can be shorter than the fold count. Duplicate numbers are kept.
                        if (m.Groups["StepNo"].Success)
                        {
                            stepNo = Functions.ConvertToInt(m.Groups["StepNo"].Value);
                            stepNumbers.Add(stepNo);
                        }
                    }
                }
                return stepNumbers;
            }
        }
        
        /// <summary>
        /// Tells that a makro contains a step number
        /// </summary>
        /// <param name="stepNo">stepnumber</param>
        /// <returns>truc if makro contains this step</returns>
        public bool ContainsStep(int stepNo)
        {
            return StepNumbers.Contains(stepNo);
        }

        /// <summary>
        /// Creates list of FoldModels with changes because a new step was inserted/deleted
        /// </summary>
        /// <param name="krlCodeGenerator">current parent files krl generator(for creating folds)</param>
        /// <param name="currentFoldString">new fold string which trigger change</param>
        /// <param name="lineToChange">line number of change</param>
        /// <param name="currentStepNumber">curren step number</param>
        /// <param name="openAction">reason for this event (Copy or Cut)</param>
        /// <param name="foldsToExchange">[out] list of folds to remove, because they will exchanged</param>
        /// <returns>List of folds to insert into Makro</returns>
        public List<FoldModelFold> AdjustStepNumber(VWKrlGenerator krlCodeGenerator, string currentFoldString, int lineToChange, int currentStepNumber, OpenActions openAction, out List<FoldModelFold> foldsToExchange)
        {
            using (new MiniProfiler())
            {
                foldsToExchange = new List<FoldModelFold>();
                string allFolds = string.Empty;

                // generate string of all step folds including changed ones
                var end = parent.Module.FoldModel.TopLevelFolds.Count - 1;
                // The first and last top-level folds are skipped, so only the step folds are
                // replaced and regenerated; the leading and trailing folds stay as they are.
                for (int fIndex = 1; fIndex < end; fIndex++)
                {
                    var fold = parent.Module.FoldModel.TopLevelFolds[fIndex];
                    foldsToExchange.Add(fold);
                    // Each fold's text is appended in order. The result is reparsed as a whole, so
                    // a fold may turn into two folds here.
                    allFolds += GetNewFoldString(krlCodeGenerator, fold, currentFoldString, lineToChange, currentStepNumber, openAction);
                }

                // The returned folds are fresh objects parsed from the generated text, not the
                // ones listed in foldsToExchange.
                FoldModel foldModel = IlfFunctions.ConvertStringToFoldModel(allFolds);
                List<FoldModelFold> foldsToInsert = new List<FoldModelFold>();
                foreach (FoldModelFold fold in foldModel.TopLevelFolds)
                {
                    foldsToInsert.Add(fold);
                }
                return foldsToInsert;
            }
        }

        /// <summary>
        /// Gets a new folds string, because a new insert/delete becomes necessary
        /// </summary>
        /// <param name="krlCodeGenerator">current codeGenerator from parent</param>
        /// <param name="fold">current fold to generate</param>
        /// <param name="currentFoldString">new string with step number modification</param>
        /// <param name="lineToChange">change where this change should be made</param>
        /// <param name="currentStepNumber">current step number to change</param>
        /// <param name="openAction">reason of change (copy/cut)</param>
        /// <returns></returns>
        private string GetNewFoldString(VWKrlGenerator krlCodeGenerator, FoldModelFold fold, string currentFoldString, int lineToChange, int currentStepNumber, OpenActions openAction)
        {
            // at change in the right place we have to add a new step number
            // because inserting we need 2 pieces of code
            // paste before current position - and this is the same as current position
            if (lineToChange >= fold.StartLine.LineNumber && lineToChange < fold.EndLine.LineNumber)
            {
                if (openAction == OpenActions.COPY)
                {
                    string[] currentNewStep = currentFoldString.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);

                    // new modifited step! with ne step number
                    currentNewStep = ChangeStepNumber(currentNewStep, currentStepNumber, true);

                    string allFolds;
                    krlCodeGenerator.GenerateSingleFoldKrl(parent.Module.FileName,
                         currentNewStep, out allFolds);

                    return allFolds;
                }
                else if (openAction == OpenActions.CUT)
                {
                    // On CUT the existing step is renumbered and emitted first; the cut form's
                    // text follows it without renumbering.
                    string[] currentNewStep = fold.Text.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);

                    // new modifited step! with ne step number
                    currentNewStep = ChangeStepNumber(currentNewStep, currentStepNumber);

                    // first add step without changes
                    string allFolds;
                    krlCodeGenerator.GenerateSingleFoldKrl(parent.Module.FileName, currentNewStep, out allFolds);

                    // second add new currentstep and change line numbers
                    currentNewStep = currentFoldString.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);

                    string cutFolds;
                    krlCodeGenerator.GenerateSingleFoldKrl(parent.Module.FileName, currentNewStep, out cutFolds);

                    // Any open action other than COPY or CUT falls through to the default handling
                    // below, even at the change point.
                    return allFolds + cutFolds;
                }
            }

            // at any different position add existing step and change line numbers
            var currentStep = fold.Text.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);

            // new modifited step! with ne step number
            currentStep = ChangeStepNumber(currentStep, currentStepNumber);
            string allNewFolds;
            krlCodeGenerator.GenerateSingleFoldKrl(parent.Module.FileName,
                currentStep, out allNewFolds);
            // If the generator returns nothing, the unchanged original text is kept so that the
            // step is not lost from the rebuilt macro.
            if (string.IsNullOrEmpty(allNewFolds))
            {
                return fold.Text + "\r\n";
            }
            return allNewFolds;
        }

        /// <summary>
        /// Changes line number inside step, when current step changes(insert/delete
        /// </summary>
        /// <param name="currentStep">krl of current step</param>
        /// <param name="currentNumber">number to change</param>
        /// <param name="keppFirstLine">flag if first line of current step shouldn't be changed, because inline form must be added between them</param>
        /// <returns>new fold string with new stepnumbers</returns>
        private string[] ChangeStepNumber(string[] currentStep, int currentNumber, bool keppFirstLine = false)
        {
            int numberOfLines = currentStep.Length;
            string[] changedStep = new string[numberOfLines];
            for (int line = 0; line < numberOfLines; line++)
            {
                Match m = StepRegex.Match(currentStep[line]);
                int stepNo = 1;
                if (m.Groups["StepNo"].Success)
                {
                    stepNo = Functions.ConvertToInt(m.Groups["StepNo"].Value);
                    // Only numbers at or above currentNumber move up by one. For example, with
                    // currentNumber 3, step 2 stays 2 and step 3 becomes 4.
                    if (stepNo >= currentNumber)
                    {
                        // Step 1 is never renumbered, even when currentNumber is 1 or lower.
                        if (stepNo == 1)
                        {
                            changedStep[line] = currentStep[line];
                        }
                        else if (keppFirstLine && line == 0)
                        {
                            changedStep[line] = currentStep[line];
                        }
                        else
                        {
                            // The text before and after the number is kept exactly, so only the
                            // digits change, e.g. ";FOLD Schritt 5 x" becomes ";FOLD Schritt 6 x".
                            changedStep[line] = string.Format("{0}{1}{2}", m.Groups["begin"].Value, stepNo + 1, m.Groups["end"].Value);
                        }
                    }
                    else
                    {
                        changedStep[line] = currentStep[line];
                    }
                }
                else
                {
                    changedStep[line] = currentStep[line];
                }
            }
            return changedStep;
        }
    }
}
