using BRAVIDOR.KRC.VW.Design.Interfaces;
using System;
using BRAVIDOR.KRC.VW.Parser;

namespace BRAVIDOR.KRC.VW.Design.Spline
{
    /// <summary>
    /// the base class used for <c>SPLINEBLOCK</c> elements and <c>SPLINE ... ENDSPLINE</c> elements 
    /// </summary>
    public abstract class SplineBase : TreeNode, IFoldExtension
    {
        #region Constructor

        /// <summary>
        /// The base constructor.
        /// </summary>
        /// <param name="movementType">spline movement type</param>
        /// <param name="theSourceString">source code line</param>
        /// <param name="theLineNumber">line number</param>
        /// <param name="parentPoint">parent point</param>
        /// <param name="targetPoint">target point</param>
        /// <param name="helpPoint">help point</param>
        /// <param name="trigger">index for trigger</param>
        /// <param name="secondTrigger">index for second trigger</param>
        protected SplineBase(string movementType, string theSourceString, int theLineNumber,
            int parentPoint, int targetPoint, int helpPoint, int trigger, int secondTrigger)
            : base(theSourceString, theLineNumber)
        {
            // The movement type is stored in upper case, so later comparisons such as "SCIR" do
            // not depend on the source casing. A null movementType throws here.
            MovementType = movementType.ToUpper();
            ParentPoint = parentPoint;
            TargetPointNumber = targetPoint;
            HelpPointNumber = helpPoint;
            TriggerNumber = trigger;
            SecondTriggerNumber = secondTrigger;
        }

        #endregion

        #region properties

        /// <summary>
        /// number for target point
        /// </summary>
        public int TargetPointNumber { get; protected set; }

        /// <summary>
        /// number for help point
        /// </summary>
        public int HelpPointNumber { get; protected set; }

        /// <summary>
        /// number for trigger
        /// </summary>
        public int TriggerNumber { get; protected set; }

        /// <summary>
        /// number of second trigger
        /// </summary>
        public int SecondTriggerNumber { get; protected set; }

        /// <summary>
        /// the target point
        /// </summary>
        public E6Pos Destination { get; set; }

        /// <summary>
        /// the help point
        /// </summary>
        public E6Pos IntermediatePosition { get; set; }

        /// <summary>
        /// number of parameter, where the target point is given
        /// </summary>
        public int DestinationParameterNumber
        {
            get
            {
                // For SCIR the target is in parameter 20, because parameter 19 holds the auxiliary
                // point. Every other type has its target in 19.
                return (MovementType == "SCIR") ? 20 : 19;
            }
        }

        /// <summary>
        /// number of paramter, where the auxiliary point is given
        /// </summary>
        public int IntermediateParameterNumber
        {
            get
            {
                // The auxiliary point is always read from parameter 19, whatever the movement
                // type.
                return 19;
            }
        }

        /// <summary>
        /// kind of spline movement
        /// </summary>
        public string MovementType { get; private set; }

        /// <summary>
        /// number for parent point
        /// </summary>
        public int ParentPoint { get; protected set; }

        #endregion
    }
}
