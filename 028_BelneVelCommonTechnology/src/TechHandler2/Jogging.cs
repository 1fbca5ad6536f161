using System;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.Common.Technology.TechHandler2
{
    /// <summary>
    /// Implements a wrapper that can be used user directly to list the valid touch up points.
    /// </summary>
    public class Jogging
    {
        #region Fields

        #region Instance fields

        /// <summary>
        /// Set only by the one-argument constructor. After the parameterless constructor it is
        /// null, and every member then throws NullReferenceException.
        /// </summary>
        private readonly IJoggingTechHandler2 implementation;

        #endregion

        #endregion

        #region Constructors and destructor

        /// <summary>
        /// Initializes a new instance of the <see cref="Jogging"/> class. This constructor is only
        /// used for serialization.
        /// </summary>
        public Jogging()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Jogging"/> class.
        /// </summary>
        /// <param name="jogging">The implementation.</param>
        public Jogging(IJoggingTechHandler2 jogging)
        {
            // A null argument is accepted here. The failure shows up only when a member is called.
            this.implementation = jogging;
        }

        #endregion

        #region Methods are declared alphabetical

        /// <summary>
        /// Returns a value indicating if the specified point name is a technology point.
        /// </summary>
        /// <param name="pointName">The point name.</param>
        /// <returns><c>true</c> if the point can be touched up; otherwise, <c>false</c>.</returns>
        public virtual bool CanTouchUp(string pointName)
        {
            // The result comes entirely from the implementation; nothing is cached here.
            return this.implementation.CanTouchUp(pointName);
        }

        /// <summary>
        /// Checks if a touch up is possible and writes errors corresponding to the resulting situation.
        /// </summary>
        /// <param name="pointName">The point name.</param>
        /// <param name="overwritePointWithoutQuestion">if set to <c>true</c> overwrite point without question.</param>
        /// <returns>
        /// The technology who can touch up.
        /// </returns>
        public virtual CheckTouchUpAnswer CheckTouchUpAndWriteErrors(string pointName, bool overwritePointWithoutQuestion)
        {
            return this.implementation.CheckTouchUpAndWriteErrors(pointName, overwritePointWithoutQuestion);
        }

        /// <summary>
        /// Performs a touch up for the specified index values. 
        /// All technologies (BAS, SIT, PickLine, CPF, ASPF, ...)  updates ALL their points.
        /// </summary>
        /// <param name="pointName">The point name.</param>
        /// <param name="baseIndex">Index of the base.</param>
        /// <param name="toolIndex">Index of the tool.</param>
        /// <param name="ipoMode">The ipo mode.</param>
        public virtual void TouchUp(string pointName, int baseIndex, int toolIndex, IpoMode ipoMode)
        {
            // The default global points DAT file is used. Call the overload with globalDatPath as
            // its first parameter to target another file.
            this.implementation.TouchUp(pointName, baseIndex, toolIndex, ipoMode, TechnologyHandler.GlobalPointsDatFileName);
        }

        /// <summary>
        /// Performs a touch up for the specified index values. 
        /// All technologies (BAS, SIT, PickLine, CPF, ASPF, ...)  updates ALL their points.
        /// </summary>
        /// <param name="globalDatPath">The global DAT file path.</param>
        /// <param name="pointName">The point name.</param>
        /// <param name="baseIndex">Index of the base.</param>
        /// <param name="toolIndex">Index of the tool.</param>
        /// <param name="ipoMode">The ipo mode.</param>
        public virtual void TouchUp(string globalDatPath, string pointName, int baseIndex, int toolIndex, IpoMode ipoMode)
        {
            this.implementation.TouchUp(pointName, baseIndex, toolIndex, ipoMode, globalDatPath);
        }

        /// <summary>
        /// If the current program has already defined one base correction frame (CorBase1) via KRL $BASE = $ORIGINorsro.
        /// </summary>
        /// <param name="pointName">The point name.</param>
        /// <param name="baseIndex">Index of the base.</param>
        /// <param name="toolIndex">Index of the tool.</param>
        /// <param name="ipoMode">The ipo mode.</param>
        /// <param name="baseCorrection">The base correction.</param>
        public virtual void TouchUp(string pointName, int baseIndex, int toolIndex, IpoMode ipoMode, string baseCorrection)
        {
            // With a single base correction, the shared global points DAT file is used by default.
            this.implementation.TouchUp(pointName, baseIndex, toolIndex, ipoMode, baseCorrection, TechnologyHandler.GlobalPointsDatFileName);
        }

        /// <summary>
        /// If the current program has already defined one base correction frame (CorBase1) via KRL $BASE = $ORIGIN orsro.
        /// </summary>
        /// <param name="pointName">The point name.</param>
        /// <param name="baseIndex">Index of the base.</param>
        /// <param name="toolIndex">Index of the tool.</param>
        /// <param name="ipoMode">The ipo mode.</param>
        /// <param name="baseCorrection">The base correction.</param>
        /// <param name="globalDatPath">The global DAT file path.</param>
        public virtual void TouchUp(string pointName, int baseIndex, int toolIndex, IpoMode ipoMode, string baseCorrection, string globalDatPath)
        {
            this.implementation.TouchUp(pointName, baseIndex, toolIndex, ipoMode, baseCorrection, globalDatPath);
        }

        /// <summary>
        /// If the current program has already defined one base correction frame (CorBase1) and one base correction frame via KRL $BASE = $ORIGIN orsro.
        /// If the application also has defined the tool correction frames they also get stored in the data base.
        /// CorTool ([updated]4-up technology).
        /// </summary>
        /// <param name="pointName">The point name.</param>
        /// <param name="baseIndex">Index of the base.</param>
        /// <param name="toolIndex">Index of the tool.</param>
        /// <param name="ipoMode">The ipo mode.</param>
        /// <param name="baseCorrection1">The base correction1.</param>
        /// <param name="baseCorrection2">The base correction2.</param>
        /// <param name="toolCorrection1">The tool correction1.</param>
        /// <param name="toolCorrection2">The tool correction2.</param>
        public virtual void TouchUp(string pointName, int baseIndex, int toolIndex, IpoMode ipoMode, string baseCorrection1, string baseCorrection2, string toolCorrection1, string toolCorrection2)
        {
            // Both base corrections and both tool corrections are forwarded in the same order;
            // only the DAT path is added.
            this.implementation.TouchUp(pointName, baseIndex, toolIndex, ipoMode, baseCorrection1, baseCorrection2, toolCorrection1, toolCorrection2, TechnologyHandler.GlobalPointsDatFileName);
        }

        /// <summary>
        /// If the current program has already defined one base correction frame (CorBase1) and one base correction frame via KRL $BASE = $ORIGIN orsro.
        /// If the application also has defined the tool correction frames they also get stored in the data base.
        /// CorTool ([updated]4-up technology).
        /// </summary>
        /// <param name="pointName">The point name.</param>
        /// <param name="baseIndex">Index of the base.</param>
        /// <param name="toolIndex">Index of the tool.</param>
        /// <param name="ipoMode">The ipo mode.</param>
        /// <param name="baseCorrection1">The base correction1.</param>
        /// <param name="baseCorrection2">The base correction2.</param>
        /// <param name="toolCorrection1">The tool correction1.</param>
        /// <param name="toolCorrection2">The tool correction2.</param>
        /// <param name="globalDatPath">The global DAT file path.</param>
        public virtual void TouchUp(string pointName, int baseIndex, int toolIndex, IpoMode ipoMode, string baseCorrection1, string baseCorrection2, string toolCorrection1, string toolCorrection2, string globalDatPath)
        {
            this.implementation.TouchUp(pointName, baseIndex, toolIndex, ipoMode, baseCorrection1, baseCorrection2, toolCorrection1, toolCorrection2, globalDatPath);
        }

        /// <summary>
        /// Touches up using default correction frames if enabled.
        /// </summary>
        /// <param name="pointName">The point name.</param>
        /// <param name="baseIndex">Index of the base.</param>
        /// <param name="toolIndex">Index of the tool.</param>
        /// <param name="ipoMode">The ipo mode.</param>
        public virtual void TouchUpUsingDefaultCorrectionFramesIfEnabled(string pointName, int baseIndex, int toolIndex, IpoMode ipoMode)
        {
            // Whether default correction frames are used is decided by the implementation. This
            // wrapper only supplies the default DAT file.
            this.implementation.TouchUpUsingDefaultCorrectionFramesIfEnabled(pointName, baseIndex, toolIndex, ipoMode, TechnologyHandler.GlobalPointsDatFileName);
        }

        /// <summary>
        /// Touches up using default correction frames if enabled.
        /// </summary>
        /// <param name="pointName">The point name.</param>
        /// <param name="baseIndex">Index of the base.</param>
        /// <param name="toolIndex">Index of the tool.</param>
        /// <param name="ipoMode">The ipo mode.</param>
        /// <param name="globalDatPath">The global DAT file path.</param>
        public virtual void TouchUpUsingDefaultCorrectionFramesIfEnabled(string pointName, int baseIndex, int toolIndex, IpoMode ipoMode, string globalDatPath)
        {
            // The caller's DAT path is forwarded unchanged, with no check for null or empty.
            this.implementation.TouchUpUsingDefaultCorrectionFramesIfEnabled(pointName, baseIndex, toolIndex, ipoMode, globalDatPath);
        }

        #endregion
    }
}
