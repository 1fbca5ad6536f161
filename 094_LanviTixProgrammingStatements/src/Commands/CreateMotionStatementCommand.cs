/*
 * Inserts robot motions, either as MotionStatement objects in the active scope or as KRL text at
 * the selected editor line. The motion type fixed at construction drives every decision: which
 * path element types are accepted, which spline blocks a motion may sit in, which keyword is
 * emitted, and whether a help point is written. Statement creation passes
 * CanExecuteStatementCreate, then CreatedAndInsertStatement, AddMotionStatement and
 * InitializeStatement. KRL creation passes CanExecuteKrlCreate, then CreateKrlStatement, which
 * picks the spline-element form, the expert form or the variable-free form. The motion kind comes
 * from the robot's KRL executor and falls back to Classic.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Krl2;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.DataModel;
using LanviTix.ProgrammingCore;
using LanviTix.Programming.Statements.Commands.Krl;
using LanviTix.ProgrammingCore.Conversion;
using LanviTix.ProgrammingCore.Execution;
using TelveVo.Create3D;
using LanviTix.ProgrammingCore.Statements;

namespace LanviTix.Programming.Statements.Commands
{
    public abstract class
        CreateMotionStatementCommand : CreateStatementCommand, IStatementContextCommand
    {
        /// <summary>
        /// Each subclass returns a new instance of itself bound to the given context.
        /// </summary>
        public abstract IStatementContextCommand CreateForContext(IProgrammingContext context);

        #region Constructors

        /// <summary>
        /// Creates a new instance of the <see cref="CreateMotionStatementCommand"/> class.
        /// </summary>
        /// <param name="motionType">The type of the motion statement.</param>
        /// <param name="identifier">The identifier for KRL statement template.</param>
        /// <param name="displayName">The display name of the command.</param>
        /// <param name="description">The decription of the command.</param>
        /// <param name="iconName">Name of the icon.</param>
        protected CreateMotionStatementCommand(MotionStatementType motionType, string identifier,
                                               string displayName, string description, string iconName)
            : base(identifier, displayName, description, iconName)
        {
            // MotionType must be assigned before GetSplineMotionIdentifier runs, because that
            // method switches on it. The resulting list has one entry, for example
            // EXPERTMOTION/SLIN for a Lin command.
            this.MotionType = motionType;
            this.SupportedPathElementTypes = new[]
                                             {
                                                 new PathElementType("EXPERTMOTION",
                                                                     GetSplineMotionIdentifier())
                                             };
        }

        /// <summary>
        /// Creates a new instance of the <see cref="CreateMotionStatementCommand"/> class.
        /// </summary>
        /// <param name="programmingContext">The programming context of the item.</param>
        /// <param name="simulationControl">The simulation control.</param>
        /// <param name="motionType">The type of the motion statement.</param>
        /// <param name="identifier">The identifier for KRL statement template.</param>
        /// <param name="displayName">The display name of the command.</param>
        /// <param name="description">The decription of the command.</param>
        /// <param name="iconName">Name of the icon.</param>
        protected CreateMotionStatementCommand(IProgrammingContext programmingContext, ISimulationControl simulationControl, MotionStatementType motionType, string identifier,
                                               string displayName, string description, string iconName)
            : base(programmingContext, simulationControl, identifier, displayName, description, iconName)
        {
            this.MotionType = motionType;
            this.SupportedPathElementTypes = new[]
                                             {
                                                 new PathElementType("EXPERTMOTION",
                                                                     GetSplineMotionIdentifier())
                                             };
        }

        #endregion Constructors

        public MotionStatementType MotionType { get; }

        /// <summary>
        /// The types of path elements which add motions of this type are allowed for.
        /// </summary>
        public ICollection<PathElementType> SupportedPathElementTypes { get; protected set; }

        /// <summary>
        /// Only spline (SPL) motions need an enclosing spline block; every other type may stand
        /// alone.
        /// </summary>
        public bool IsAllowedWithoutSplineBlock()
        {
            return MotionType != MotionStatementType.Spl;
        }

        public bool IsSplineBlockSupported(IKrlSplineBlock splineBlock)
        {
            // A PTP command fits only a PTP spline block, and every other type fits only a non-PTP
            // block. For example, a Lin command inside an IKrlPtpSplineBlock yields false.
            if (MotionType == MotionStatementType.Ptp)
                return splineBlock is IKrlPtpSplineBlock;

            return !(splineBlock is IKrlPtpSplineBlock);
        }

        protected override bool CanExecuteStatementCreate()
        {
            // Without an active scope there is nowhere to insert, so creation is refused before
            // the path is examined.
            if (!HasActiveScope)
                return false;

            // Motions other than spline motions can be created in the main, otherwise the path type will
            // be checked if it supports motions at all.
            if (ActivePath == null)
                return MotionType != MotionStatementType.Spl;

            // True when at least one element type that the active path supports matches this
            // command's list, for example EXPERTMOTION/SPTP for PTP.
            return ActivePath.GetSupportedPathElementTypes().Any(t => this.SupportedPathElementTypes.Contains(t));
        }

        protected override bool IsKrlCreationSupported()
        {
            return true;
        }

        protected override bool CanExecuteKrlCreate()
        {
            // KRL insertion needs all of these: the editor is synchronized with the module, the
            // module is writable, and exactly one line is selected.
            var context = ProgrammingEnvironment.KrlTeachContext;
            if (!context.IsSynchronizedWithKrlModule ||
                context.IsKrlReadOnly || !context.IsSingleLineSelected())
            {
                return false;
            }

            // The selected line must belong to a function, map to a statement and lie outside any
            // inline-form fold.
            var holder = context.GetSelectedFunction();
            if (holder == null || context.GetSelectedStatement() == null || context.IsSelectedLineInsideInlineFormFold())
            {
                return false;
            }

            // Inside a spline block, the block kind decides through IsSplineBlockSupported;
            // outside one, only non-spline motions pass.
            var splineBlock = context.GetParentSplineBlockStatement();
            if (splineBlock != null)
            {
                if (!IsSplineBlockSupported(splineBlock))
                    return false;
            }
            else
            {
                if (!IsAllowedWithoutSplineBlock())
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Gives the keyword used in spline contexts, independent of the motion kind; enum values
        /// not listed fall back to their own names.
        /// </summary>
        protected string GetSplineMotionIdentifier()
        {
            switch (MotionType)
            {
                case MotionStatementType.Lin:
                    return "SLIN";
                case MotionStatementType.Ptp:
                    return "SPTP";
                case MotionStatementType.Circ:
                    return "SCIRC";
                case MotionStatementType.Spl:
                    return "SPL";
                default:
                    return MotionType.ToString();
            }
        }

        protected override IStatement CreatedAndInsertStatement()
        {
            return AddMotionStatement();
        }

        protected MotionStatement AddMotionStatement()
        {
            // The index comes from the teach context, the statement is added to the active scope
            // at that index, and it is then initialized with this command's motion type.
            int insertionIndex = GetInsertionIndex(TeachContext);
            var addedStatement = TeachContext.ActiveScope.AddStatement<MotionStatement>(insertionIndex);
            InitializeStatement(addedStatement);

            return addedStatement;
        }

        protected virtual void InitializeStatement(MotionStatement statement)
        {
            // A statement that belongs to a path is initialized as Classic; otherwise the kind
            // follows the robot's KRL executor.
            var kind = statement.ParentPath != null ? MotionKind.Classic : GetActiveMotionKind(statement.GetRobot());
            statement.Initialize(this.MotionType, kind);
        }

        protected override string CreateKrlStatement(IKrlStatementCreationContext context)
        {
            // The null-conditional sends a missing selection to the plain expert form. Only a
            // selection nested in a spline block gets the spline-element form.
            var splineBlock = context.SelectedStatement?.GetParentNode<IKrlSplineBlock>();
            if (splineBlock != null)
            {
                return CreateExpertKrlSplineElementStatement(splineBlock, context.ModuleVariables, context.RobotController);
            }

            return CreateExpertKrlStatement(context.ModuleVariables, context.RobotController);
        }

        protected string CreateExpertKrlSplineElementStatement(IKrlSplineBlock splineBlock, IModuleVariables moduleVariables, IRobotController robotController)
        {
            // Without module variables no named positions can be declared, so the line carries
            // inline position values instead.
            if (moduleVariables == null)
            {
                return CreateKrlWithoutVariables(robotController);
            }

            // The frame for the new position variables comes from the spline block's assignments,
            // or from the world frame when those yield none.
            var definitionFrameData =
                splineBlock.Assignments.GetFrameDataFromSplineAssignments(moduleVariables) ??
                FrameData.World;

            // New help-point and position variables are created in the module. The help point is
            // written only for CIRC, giving for example "SCIRC <help>, <pos>" versus "SLIN <pos>".
            var (helpPointVariableName, positionVariableName) = MotionStatement.CreateNewSplineElementPositionVariables(MotionType,
                                                                                  moduleVariables, robotController, definitionFrameData);

            if (MotionType == MotionStatementType.Circ)
                return $"{GetSplineMotionIdentifier()} {helpPointVariableName}, {positionVariableName}";

            return $"{GetSplineMotionIdentifier()} {positionVariableName}";
        }

        protected string CreateExpertKrlStatement(IModuleVariables moduleVariables, IRobotController robotController)
        {
            if (moduleVariables == null)
            {
                return CreateKrlWithoutVariables(robotController);
            }

            // Here the keyword depends on the executor's motion kind: a Lin command yields LIN
            // under Classic and SLIN otherwise. The first tuple element is discarded.
            var motionIdentifier = GetMotionIdentifier(MotionType, GetActiveMotionKind(robotController.Node.Component));
            var (_, helpPointName, positionName) = MotionStatement.CreateNewPositionVariables(MotionType, moduleVariables, robotController);

            if (MotionType == MotionStatementType.Circ)
                return $"{motionIdentifier} {helpPointName}, {positionName}";

            return $"{motionIdentifier} {positionName}";
        }

        private string CreateKrlWithoutVariables(IRobotController robotController)
        {
            // The robot's current position, converted by ToKrlModelPos(true), is written
            // literally; for CIRC a default help point is derived from that same position.
            var motionIdentifier = GetMotionIdentifier(MotionType, GetActiveMotionKind(robotController.Node.Component));
            var position = robotController.ToKrlModelPos(true);

            if (MotionType == MotionStatementType.Circ)
                return $"{motionIdentifier} {MotionStatement.CreateDefaultHelpPoint(position)}, {position}";

            return $"{motionIdentifier} {position}";
        }

        /// <summary>
        /// Returns the classic keyword for the Classic kind and the S-prefixed keyword for any
        /// other kind; SPL has only the one form.
        /// </summary>
        public string GetMotionIdentifier(MotionStatementType motionType, MotionKind motionKind)
        {
            switch (motionType)
            {
                case MotionStatementType.Lin:
                    return motionKind != MotionKind.Classic ? "SLIN" : "LIN";
                case MotionStatementType.Ptp:
                    return motionKind != MotionKind.Classic ? "SPTP" : "PTP";
                case MotionStatementType.Circ:
                    return motionKind != MotionKind.Classic ? "SCIRC" : "CIRC";
                case MotionStatementType.Spl:
                    return "SPL";
                default:
                    return motionType.ToString();
            }
        }

        /// <summary>
        /// A component without a KRL executor counts as Classic.
        /// </summary>
        public MotionKind GetActiveMotionKind(ISimComponent component)
        {
            return component.GetKrlExecutor()?.ActiveMotionKind ?? MotionKind.Classic;
        }
    }
}
