using System;
using System.Collections.Generic;
using System.Linq;
using UX.LanviTix.ProcessLayer.AxisOptimisation.Properties;
using TelveVo.Create3D;
using TelveVo.UX.Shared;
using LanviTix.ProgrammingCore.Statements;
using Caliburn.Micro;

namespace UX.LanviTix.ProcessLayer.AxisOptimisation.AimUp
{
    public class AimUp : IPositionerApproach
    {
        private static AimUp instance = null;
        private AimUp()
        {
        }

        public static IPositionerApproach Instance
        {
            get
            {
                instance = instance ?? new AimUp();

                return instance;
            }
        }

        #region fields

        private readonly double  RAD_TO_DEG = 180.0 / Math.PI;

        private Matrix           baseMtx;
        private ISimNode         baseNode;
        private List<IDof>       dof_tree;
        private IServoController extController;
        private List<ISimNode>   node_tree;
        private ISimNode         positionerFlangeNode;

        private Dictionary<string, string> VC_PROPERTY_STEP;

        #endregion

        #region properties

        public IProperty                     AimMtxProp         { get; set; }
        public int                           ResolvedJointsCountProp { get; set; }
        public IList<IPositionStatement>     Statements         { get; set; }

        #endregion

        #region public methods

        public void OnStart(IList<IPositionStatement> statements, ApproachAxis approach_vec_name, int PositionerConfig)
        {
            if (!ValueChecks(statements, PositionerConfig))
            {
                return;
            }

            /// collect the joint names of the external controller found for the statements.
            List<string> extJointNames = extController.Joints.Select(x => x.Name).ToList();
            
            AimMtxProp = new UxProperty<Matrix>() { Name = "PositionerKinematics::AimMatrix" };
            AimMtxProp.IsVisible = false;


            VC_PROPERTY_STEP = new Dictionary<string, string>();
            for (int i = 0; i < extJointNames.Count; i++)
            {
                VC_PROPERTY_STEP.Add(string.Format("Ex{0}", i + 1), extJointNames[i]);
            }
            var robot = statements.FirstOrDefault()?.GetRobotController();
            if (robot != null)
            {
                DoAimUp(robot, approach_vec_name, PositionerConfig);
            }
        }

        public void CalculatePositionerApproach(ApproachAxis approach_vec_name, int PositionerConfig, Matrix basenode_offset, ref IList<int> indices, IList<int> offset_angles, ref IList<IProperty> ex_j_props)
        {
            /// reads the process statements' positions one the aim_vec and the second is defined by Up+, Up-, Down+ or Down-
            CalculateJointValues(approach_vec_name, PositionerConfig, basenode_offset, ref indices, offset_angles, ref ex_j_props);

            /// calculates the cumulative errors of the positioner angle's all cases: -nx360+ex1 OR -nx360+ex1, where -n and n will iterate between preffedined min <= ex1 or ex1 <= max angles.
            SolveJointTurns(indices, ref ex_j_props);
        }

        #endregion

        #region private methods
        /// <summary>
        /// Builds one candidate list per possible turn of the initial value of the given external joint,
        /// each holding the cumulative error and the values for all positions.
        /// </summary>
        /// <param name="ex_j_props"></param>
        /// <param name="i"></param>
        /// <returns></returns>
        private List<List<CumulativeErrorAndValList>> CalculateCandidates(
            IList<int>               indices, 
            ref IList<IProperty>     ex_j_props,
            int                      i)
        {
            double min_val  = (double)ex_j_props[i].AllowedMinimum;
            double max_val  = (double)ex_j_props[i].AllowedMaximum;
            // Both limits are pulled in by 2 degrees, so no candidate ever sits right on a hard
            // limit. For example, limits of -185 and 185 become -183 and 183.
            min_val += 2;
            max_val -= 2;

            /// it is assumed that the first position in the first statement gets initialized, and its values shall be considered
            /// as the initial values for all. 
            double init_val = Statements[0].Positions[0].ExternalJointValues.ToList()[indices[i]];
            IList<double>                       init_turns = GimmeAllTurns(min_val, init_val, max_val);
            List<double>                        init_turn_list = new List<double>(init_turns);
            // The narrowed limits are tried as starting values too, next to every turn of the
            // initial value.
            init_turn_list.Insert(0, min_val);
            init_turn_list.Add(max_val);

            /// set up all the candidates
            List< List<CumulativeErrorAndValList> > all_cand_lists = new List<   List<CumulativeErrorAndValList>   >();

            /// try all the possibilities for the initial position
            foreach (double val in init_turn_list)
            {
                /// the collection of cmulative error and valLists for all statements
                var curr_candidates = new List<CumulativeErrorAndValList>()
                {
                    new CumulativeErrorAndValList()
                    {
                        CumulativeError = 0.0,
                        Vals = new List<double>()
                    }
                };
                all_cand_lists.Add(curr_candidates);

                // Each starting turn fills its own list, which is the last one added, so every
                // candidate's error and values are built on a separate object.
                CalculateNextCandidade (indices[i], all_cand_lists.LastOrDefault(), val, init_turns, min_val, max_val);
            }

            return all_cand_lists;
        }

        public double Clamp(double min_val, double val, double max_val)
        {
            if (val < min_val) return min_val;
            if (val > max_val) return max_val;
            return val;
        }

        /// <summary>
        /// Calculates all possible values of an external joint for a given angle. Parameters are the min and max joint values
        /// and the value for which you want to have all possible values.
        /// </summary>
        /// <param name="min_val"></param>
        /// <param name="val"></param>
        /// <param name="max_val"></param>
        /// <returns></returns>
        public IList<double> GimmeAllTurns(double min_val, double val, double max_val)
        {
            List<double> turns = new List<double>();

            /// also take into account that joint values can be something like 450, which means 90°. in positive and negative
            /// direction.
            List<int> l = new List<int>();
            // The offsets run from -4 to 4 turns, so only equivalents within ±1440 degrees of val
            // are found. For example, val 90 with limits -400 and 400 gives -270 and 90.
            l.Add(-4);
            l.Add(-3);
            l.Add(-2);
            l.Add(-1);
            l.Add(0);
            l.Add(1);
            l.Add(2);
            l.Add(3);
            l.Add(4);
            foreach (int i in l)
            {
                double offset = i * 360.0;
                double factor = (val + offset);
                if (factor >= min_val && factor <= max_val)
                {
                    turns.Add(factor);
                }
            }

            // if no values within max/min were found, take the closest
            if (turns.Count == 0)
            {
                turns.Add(Clamp(min_val, val, max_val));
            }

            return turns;
        }

        private IList<IProperty> CalcKinematics(int PositionerConfig, ref IList<IProperty> ex_j_props)
        {
            /// EX_J1 = acos(-A.z)
            /// EX_J2 = atan2(-A.x, -A.y)
            /// the cosine formulaes are symmetrical to x-axis. results of the first formula/Ex_J1 shalln not be multiplied by -1 for symmetrical satisfaction
            Vector3 normalNeg = ((Matrix)AimMtxProp.Value).GetA() * -1;
            // A count of 2 means a tilt and turn positioner. Any other count is handled as a
            // single axis that rotates about the aim vector's Y/Z plane.
            if (ResolvedJointsCountProp == 2)
            {
                if (PositionerConfig == 0)
                {
                    /// both are positive
                    ex_j_props[0].Value = Math.Acos(normalNeg.Z) * RAD_TO_DEG;
                    ex_j_props[1].Value = Math.Atan2(normalNeg.X, normalNeg.Y) * RAD_TO_DEG;
                }
                else
                {
                    ex_j_props[0].Value = -Math.Acos(normalNeg.Z) * RAD_TO_DEG;
                    ex_j_props[1].Value = Math.Atan2(-normalNeg.X, -normalNeg.Y) * RAD_TO_DEG;
                }
            }
            else
            {
                /// EX_J1 = atan2(NegativeNormal.y, NegativeNormal.z);
                ex_j_props[0].Value = Math.Atan2(normalNeg.Y, normalNeg.Z) * RAD_TO_DEG;
            }

            return ex_j_props;
        }

        private void CalculateJointValues(ApproachAxis approach_vec_name, int PositionerConfig, Matrix basenode_offset, ref IList<int> indices, IList<int> offset_angles, ref IList<IProperty> ex_j_props)
        {
            foreach (var statement in Statements)
            {
                /// circular motions hold an auxiliary point besides the target point
                var landaliaStatement = statement as LanviTixPositionStatement;
                if (landaliaStatement != null && landaliaStatement.MotionType == MotionStatementType.Circ)
                {
                    IPositionFrame helpPoint = landaliaStatement.GetHelpPoint();
                    CalculateJointValuesInPosFrame(approach_vec_name, PositionerConfig, basenode_offset, ref indices, offset_angles, ref ex_j_props, helpPoint);
                    IPositionFrame point = landaliaStatement.GetPoint();
                    CalculateJointValuesInPosFrame(approach_vec_name, PositionerConfig, basenode_offset, ref indices, offset_angles, ref ex_j_props, point);
                }
                else
                {
                    foreach (var posFrame in statement.Positions)
                    {
                        CalculateJointValuesInPosFrame(approach_vec_name, PositionerConfig, basenode_offset, ref indices, offset_angles, ref ex_j_props, posFrame);
                    }
                }
            }
        }

        private void CalculateJointValuesInPosFrame(ApproachAxis approach_vec_name, int PositionerConfig, Matrix basenode_offset, ref IList<int> indices, IList<int> offset_angles, ref IList<IProperty> ex_j_props, IPositionFrame posFrame)
        {
            Matrix position = posFrame.TransformationInReference;
            IList<double> currentExtJointVals = posFrame.ExternalJointValues.ToList();
            Vector3 SurfaceNormalR, SurfaceNormalL, BisectorVector;
            GetNormalsAndBisector(basenode_offset, posFrame, out SurfaceNormalR, out SurfaceNormalL, out BisectorVector);
            Matrix aimMtx = GetPositionerAimVector(approach_vec_name, basenode_offset, position, SurfaceNormalR, SurfaceNormalL, BisectorVector);
            // The aim matrix is passed on through AimMtxProp, so CalcKinematics must run after
            // this assignment and before the next frame overwrites it.
            AimMtxProp.Value = aimMtx;
            ex_j_props = CalcKinematics(PositionerConfig, ref ex_j_props);
            // The offset is added for config 0 and subtracted for config 1. For example, a
            // kinematic value of 30 with an offset of 90 gives 120 or -60.
            HandleOffset(PositionerConfig, ref indices, ref offset_angles, ref ex_j_props, ref currentExtJointVals);
            posFrame.SetExternalJoints(currentExtJointVals);
        }

        /// <summary>
        /// this function will calculate all possible candidades for the next pos.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="candidade"></param>
        /// <param name="init_val"></param>
        /// <param name="init_turns"></param>
        /// <param name="min_val"></param>
        /// <param name="max_val"></param>
        private void CalculateNextCandidade(int index, IList<CumulativeErrorAndValList> candidade, double init_val, IList<double> init_turns, double min_val, double max_val)
        {
            /// initial position
            var currVal = 0.0;
            // This holds the previous position across all statements. Only the very first
            // position goes through ErrorFirstPosition, and currVal carries on from there.
            object prevPosFrame = null;
            /// calculate all candidates for iterating x360 for the first value
            for (var s = 0; s < Statements.Count; s++)
            {
                foreach (var posFrame in Statements[s].Positions)
                {
                    var exJointVal = posFrame.ExternalJointValues.ToList()[index];
                    // Each result becomes the reference for the next position, so the chosen turn
                    // follows the shortest path from point to point.
                    currVal = (prevPosFrame == null) ?
                        /// this is the calculation for the whole process's first position.
                        ErrorFirstPosition(candidade, init_val, init_turns) :
                        /// this is the calculation for the next points q2...qn where n in (2,m) aka (2+)
                        /// where there is no initial value and there is a previous value
                        ErrorNextPosition(exJointVal, min_val, max_val, currVal, candidade);
                    prevPosFrame = posFrame;
                }
            }
        }

        private bool CheckPositionerConfig(int PositionerConfig)
        {
            /// check positioner config
            if (PositionerConfig < 0 || PositionerConfig > 1)
            {
                IoC.Get<IMessageService>()?.AppendMessage(
                        UX.LanviTix.ProcessLayer.AxisOptimisation.Properties.Resources.InvalidPositionerConfig,
                        MessageLevel.Error);
                return false;
            }

            return true;
        }

        private bool CheckPositionStatementBases()
        {
            /// Abort if not all Statements points have the same base.
            var baseNames = new HashSet<string>();
            foreach (var statement in Statements)
            {
                // A missing base counts as "null", so a mix of null and named bases still fails
                // the check.
                baseNames.Add(statement.Base?.Name ?? "null");
            }
            if (baseNames.Count > 1)
            {
                IoC.Get<IMessageService>()?.AppendMessage(
                    UX.LanviTix.ProcessLayer.AxisOptimisation.Properties.Resources.MakeSureAllStatementsAreUsingTheSameBase,
                    MessageLevel.Error);
                return false;
            }

            // This runs only after the bases have been found equal, so checking the first
            // statement is enough for all of them.
            if (Statements.ToList()[0].Base?.Node == null)
            {
                IoC.Get<IMessageService>()?.AppendMessage(UX.LanviTix.ProcessLayer.AxisOptimisation.Properties.Resources.BaseMustNotBeNullbase,
                    MessageLevel.Error);
                return false;
            }

            return true;
        }

        private bool CheckProcessStatementTools()
        {
            /// Abort if not all Statements points have the same tool.
            var toolNames = new HashSet<string>();
            foreach (var statement in Statements)
            {
                toolNames.Add(statement.Tool?.Name ?? "null");
            }
            if (toolNames.Count > 1)
            {
                IoC.Get<IMessageService>()?.AppendMessage(
                    UX.LanviTix.ProcessLayer.AxisOptimisation.Properties.Resources.MakeSureAllStatementsAreUsingTheSameTool,
                    MessageLevel.Error);
                return false;
            }

            return true;
        }

        private void DoAimUp(IServoController controller, ApproachAxis approach_vec_name, int PositionerConfig)
        {
            var extProps = new Dictionary<string, object>();

            /// set up the UxProperties
            var EX_J1__Prop = new UxProperty<double>() { Name = "PositionerKinematics::Ex__J1" };
            EX_J1__Prop.IsVisible = false;
            var EX_J2__Prop = new UxProperty<double>() { Name = "PositionerKinematics::Ex__J2" };
            EX_J2__Prop.IsVisible = false;
            IList<IProperty> ex_j_props = new List<IProperty>()
            {
                EX_J1__Prop,
                EX_J2__Prop
            };
            
            /// Calculate the kinematic offset.
            Tuple<object, int, int> Datum = GetPositionerKinematicOffset();
            Matrix positionerKinematicOffsetMat = (Matrix)Datum.Item1;
            int ex_j_offset_1 = Datum.Item2;
            int ex_j_offset_2 = Datum.Item3;
            List<int> offset_angles = new List<int>() { ex_j_offset_1, ex_j_offset_2 };
            IList<int> indices = new List<int>();

            /// find external joint indices, so work can be continued off of them
            foreach (int extJoint in Enumerable.Range(0, ResolvedJointsCountProp))
            {
                foreach (IJoint joint in controller.ExternalJoints)
                {
                    // Joints are matched by the name stored under ExN and by the owning
                    // controller. Indices are therefore added in Ex1, Ex2 order, and the code
                    // later relies on that order.
                    if (joint.Controller == extController && joint.Name == VC_PROPERTY_STEP[string.Format("Ex{0}", extJoint + 1)])
                    {
                        indices.Add(controller.ExternalJoints.IndexOf(joint));
                    }
                }
            }
            foreach (int extJointIndex in Enumerable.Range(0, ResolvedJointsCountProp))
            {
                IJoint joint = controller.ExternalJoints[indices[extJointIndex]];
                /// Only necessary if working with an external travel unit. We are saving, and 
                /// replacing the external axis's current values per positon.
                try
                {
                    // A duplicate property name throws here. The catch then clears everything
                    // gathered so far instead of stopping the run.
                    foreach (var prop in joint.Dof.Component.Properties)
                    {
                        extProps.Add(prop.Name, prop.Value);
                    }
                }
                catch
                {
                    extProps = new Dictionary<string, object>();
                }

                // The joint limits are copied onto the helper properties, and CalculateCandidates
                // reads its search range from them.
                ex_j_props[extJointIndex].AllowedMinimum = joint.MinValue;
                ex_j_props[extJointIndex].AllowedMaximum = joint.MaxValue;
            }

            /// get the BaseNode
            positionerFlangeNode.UpdateScene();
            baseNode.UpdateScene();
            Matrix worldPosition = positionerFlangeNode.TransformationInWorld.Inverse();
            Matrix nodePosition = baseNode.TransformationInWorld;
            // This expresses the statement base relative to the positioner flange. The kinematic
            // offset is then put in front of it.
            Matrix relevantPositions = worldPosition * nodePosition * baseMtx;
            relevantPositions = positionerKinematicOffsetMat * relevantPositions;
            CalculatePositionerApproach(approach_vec_name, PositionerConfig, relevantPositions, ref indices, offset_angles, ref ex_j_props);

            /// renders it twice so the position changes are being shown
            IoC.Get<IApplication>()?.Simulation?.Reset();
            IoC.Get<IRenderService>()?.RequestRender();
        }

        private double ErrorFirstPosition(IList<CumulativeErrorAndValList> candidate, double init_val, IList<double> init_turns)
        {
            // at first, we just add the initial value without modifying it 
            candidate[0].Vals.Add(init_val);
            // check whether this value is the closest turn to the position's previous value.
            // and also add the difference to the cummulative error
            double lowest_error = init_turns.Select((x) =>
            {
                return Math.Abs(init_val - x);
            }).Min();
            candidate[0].CumulativeError += lowest_error;

            return init_val;
        }

        private double ErrorNextPosition(double exVal, double min_val, double max_val, double currVal, IList<CumulativeErrorAndValList> candidate)
        {
            /// all turns including exVal
            IList<double> all_ext_joint_values = GimmeAllTurns(min_val, exVal, max_val);
            List<double> jnt_list = new List<double>(all_ext_joint_values);
            double min_diff = Double.MaxValue;
            foreach (var j in jnt_list)
            {
                // If no turn is within 180 degrees of the lower limit, that limit is added as an
                // extra choice. The upper limit gets the same treatment below.
                var diff = Math.Abs(j - min_val);
                min_diff = (diff < min_diff) ? diff : min_diff;
            }
            if (min_diff > 180.0)
            {
                jnt_list.Insert(0, min_val);
            }

            min_diff = Double.MaxValue;
            foreach (var j in jnt_list)
            {
                var diff = Math.Abs(j - max_val);
                min_diff = (diff < min_diff) ? diff : min_diff;
            }
            if (min_diff > 180.0)
            {
                jnt_list.Add(max_val);
            }


            /// turns beginning with currVal value
            double newVal = double.NaN;
            double tmp_min = Double.MaxValue;
            // The turn closest to the previous value wins, and ties keep the earlier entry.
            foreach (var n in jnt_list)
            {
                var diff = Math.Abs(n - currVal);
                if (diff < tmp_min)
                {
                    tmp_min = diff;
                    newVal = n;
                }
            }

            candidate[0].Vals.Add(newVal);
            var lowest_error = all_ext_joint_values.Select((x) =>
            {
                return Math.Abs(newVal - x);
            }).Min();
            candidate[0].CumulativeError += lowest_error;
            currVal = newVal;
            return currVal;
        }

        private void GetExtController(IStatement statement)
        {
            extController = null;
            List<IJoint> external_joints = new List<IJoint>();
            node_tree = new List<ISimNode>();
            dof_tree = new List<IDof>();

            /// firstly find the robot's controler
            ISimNode traverse_node = Statements.First().Base.Node;
            IRobotController controller = statement.GetRobotController();
            while (traverse_node != null)
            {
                if (traverse_node.Dof == null)
                {
                    traverse_node = traverse_node.Parent;
                    continue;
                }

                // handling of KP3 connected to LANDALIA.RobotPositioner
                var list = controller.ExternalJoints.Where(x => x.Name == traverse_node.Dof.Name
                                                                && x.Controller != controller
                                                                && x.Controller.RootNode.Component == traverse_node.Component)
                                                            .ToList();
                if (list != null && list.Count > 0)
                {
                    var foundJoint = list[0];
                    if (extController == null)
                    {
                        extController = foundJoint.Controller;
                    }
                    external_joints.Add(foundJoint);
                    node_tree.Add(traverse_node);
                    dof_tree.Add(traverse_node.Dof);
                    // Only the first matching node is kept, which is the one closest to the base.
                    // It serves as the flange frame.
                    positionerFlangeNode = positionerFlangeNode ?? traverse_node;
                }

                if (traverse_node.Parent == null)
                {
                    break;
                }
                traverse_node = traverse_node.Parent;
            }
        }


        private Vector3 GetMainAxis(List<string> extJointNames)
        {
            /// EXPECTED: mainJoint in this positioner is perpendicular to the x-axis, while secndJoint coincides with x-axis
            int activeAxisIndex = -1; // node_tree's external joints
            int ex1_index = extJointNames.IndexOf(extJointNames.FirstOrDefault(e => e == VC_PROPERTY_STEP["Ex1"]));
            // This pairs each DOF with its position in dof_tree, so the matching node can be found
            // in node_tree at the same position.
            foreach (var tuple in dof_tree.Select((_p_1, _p_2) => Tuple.Create(_p_2, _p_1)))
            {
                var index = tuple.Item1;
                if (tuple.Item2.Name == extController.Joints[ex1_index].Name)
                {
                    activeAxisIndex = index;
                    break;
                }
            }
            Vector3 mainAxis = GimmeActiveAxisInWorld(node_tree[activeAxisIndex]);
            // Any vertical component of the main axis larger than 0.01 only raises a warning. The
            // calculation still goes on with that axis.
            if (Math.Abs(mainAxis.Z) > 0.01)
            {
                IoC.Get<IMessageService>()?.AppendMessage(UX.LanviTix.ProcessLayer.AxisOptimisation.Properties.Resources.NotHorizontalAxis, MessageLevel.Warning);
            }

            return mainAxis;
        }

        private void GetNormalsAndBisector(Matrix basenode_offset, IPropertyContainer posFrame, out Vector3 SurfaceNormalR, out Vector3 SurfaceNormalL, out Vector3 BisectorVector)
        {
            SurfaceNormalR = posFrame.GetPropertyValue<Vector3>("Surface normal R");
            SurfaceNormalL = posFrame.GetPropertyValue<Vector3>("Surface normal L");
            if (SurfaceNormalR.Length > 0.0 && SurfaceNormalL.Length > 0.0)
            {
                BisectorVector = SurfaceNormalR + SurfaceNormalL;
                BisectorVector.Normalize();
            }
            else
            {
                BisectorVector = new Vector3();
            }
            if (SurfaceNormalR.Length > 0.0)
            {
                SurfaceNormalR = TransformDirectionIjk(SurfaceNormalR, basenode_offset);
            }
            if (SurfaceNormalL.Length > 0.0)
            {
                SurfaceNormalL = TransformDirectionIjk(SurfaceNormalL, basenode_offset);
            }
            if (BisectorVector.Length > 0.0)
            {
                BisectorVector = TransformDirectionIjk(BisectorVector, basenode_offset);
            }
        }

        private Matrix GetPositionerAimVector(ApproachAxis approach_vec_name, Matrix basenode_offset, Matrix position, Vector3 SurfaceNormalR, Vector3 SurfaceNormalL, Vector3 BisectorVector)
        {
            // Both variables start from the same product. Only nodePosition gets its approach
            // direction replaced.
            Matrix relevantPositions = basenode_offset * position;
            Matrix nodePosition = basenode_offset * position;
            Vector3 appraochVector = new Vector3();
            switch (approach_vec_name)
            {
                case ApproachAxis.PlusZ:
                    appraochVector = relevantPositions.GetA();
                    break;
                case ApproachAxis.MinusZ:
                    appraochVector = relevantPositions.GetA() * -1;
                    break;
                case ApproachAxis.PlusY:
                    appraochVector = relevantPositions.GetO();
                    break;
                case ApproachAxis.MinusY:
                    appraochVector = relevantPositions.GetO() * -1;
                    break;
                case ApproachAxis.PlusX:
                    appraochVector = relevantPositions.GetN();
                    break;
                case ApproachAxis.MinusX:
                    appraochVector = relevantPositions.GetN() * -1;
                    break;
                case ApproachAxis.PlusSurfaceNormalR:
                    appraochVector = SurfaceNormalR;
                    break;
                case ApproachAxis.MinusSurfaceNormalR:
                    appraochVector = SurfaceNormalR * -1;
                    break;
                case ApproachAxis.PlusSurfaceNormalL:
                    appraochVector = SurfaceNormalL;
                    break;
                case ApproachAxis.MinusSurfaceNormalL:
                    appraochVector = SurfaceNormalL * -1;
                    break;
                case ApproachAxis.PlusBisector:
                    appraochVector = BisectorVector;
                    break;
                case ApproachAxis.MinusBisector:
                    appraochVector = BisectorVector * -1;
                    break;
                default:
                    throw new NotSupportedException(approach_vec_name.ToString() + " was not expected in enum ApproachAxis");
            }
            // SetIJK replaces the frame's approach direction, and the frame keeps its position.
            nodePosition.SetIJK(appraochVector.X, appraochVector.Y, appraochVector.Z);

            return nodePosition;
        }

        private Tuple<object, int, int> GetPositionerKinematicOffset()
        {
            /// warning suppression, a.k.a. silence the movements of the robot while reading & replacing external ddof values.
            List<double> currentExtJointValues = dof_tree.Select(x => x.Value).ToList();

            /// set everything to zero
            foreach (IDof dof in dof_tree)
            {
                // The axes are measured with every positioner joint at zero, so the offset does
                // not depend on the current pose.
                dof.Value = 0;
            }
            foreach (ISimNode node in node_tree)
            {
                node.UpdateScene();
            }
            IoC.Get<IApplication>()?.Simulation?.Update();

            /// ================== NORMAL ==================
            /// read the axes configuration
            /// 1. the first axis is the most parrallel one to the x axis
            /// 2. the second axis is perpendicular to the first one (if existing)
            List<string> extJointNames = extController.Joints.Select(x => x.Name).ToList();
            // The joint count is set here, and the later loops over the joints depend on it.
            ResolvedJointsCountProp = extJointNames.Count;

            Vector3 mainAxis = GetMainAxis(extJointNames);
            Vector3 scndAxis = GetSecondaryAxis(extJointNames);

            /// check whether the non-main axis is at a 90 degree
            if (Math.Abs(Math.Abs(Vector3.AngleBetween(mainAxis, scndAxis) * RAD_TO_DEG) - 90) > 0.01)
            {
                IoC.Get<IMessageService>().AppendMessage(UX.LanviTix.ProcessLayer.AxisOptimisation.Properties.Resources.PependicularAxis, MessageLevel.Warning);
            }

            /// save initial Positioner's base tf
            Vector3 n = new Vector3(0, 0, 1);
            // This builds a right handed frame from the axes. N is the main axis, and A is the
            // secondary axis made exactly perpendicular to it.
            Vector3 o = Vector3.Cross(scndAxis, mainAxis);
            o.Normalize();
            scndAxis = Vector3.Cross(mainAxis, o);
            scndAxis.Normalize();
            Matrix posBaseTf_0 = new Matrix();
            posBaseTf_0.SetN(mainAxis);
            posBaseTf_0.SetO(o);
            posBaseTf_0.SetA(scndAxis);
            posBaseTf_0.Invert();

            ISimNode rootNode = node_tree[0];
            rootNode.UpdateScene();
            Matrix rootNodeTf_0 = rootNode.TransformationInWorld;
            Matrix positionerKponematicOffset = posBaseTf_0 * rootNodeTf_0;

            /// calculate candidate positioner offset
            scndAxis *= -1; /// negate
            // This measures the signed angle of the negated secondary axis around the main axis,
            // taken from world Z. It is then folded into -180..180. For example, 190 becomes -170.
            double angle = (180 - Math.Atan2(Vector3.Cross(mainAxis, n) * scndAxis, n * scndAxis) * RAD_TO_DEG);
            while (angle > 180)
                angle -= 360;
            while (angle < -180)
                angle += 360;

            // The angle is cut to a whole degree, and the second joint always gets an offset of 0.
            int angleToRotate = (int)(angle);
            int angleToRotate_1 = 0;

            /// restore the current ext joint values
            for (int i = 0; i < dof_tree.Count; ++i)
            {
                dof_tree[i].Value = currentExtJointValues[i];
            }

            return Tuple.Create<object, int, int>(positionerKponematicOffset, angleToRotate, angleToRotate_1);
        }


        private Vector3 GetSecondaryAxis(IList<string> extJointNames)
        {
            Vector3 mainAxis;
            /// check existence of second axis
            if (extJointNames.Count > 1)
            {
                /// if there is a second axis.
                int ex2_index = extJointNames.IndexOf(VC_PROPERTY_STEP["Ex2"]);
                int activeAxisIndex = -1; // node_tree's external joints
                foreach (var tuple in dof_tree.Select((_p_3, _p_4) => Tuple.Create(_p_4, _p_3)))
                {
                    var index = tuple.Item1;
                    if (tuple.Item2.Name == extController.Joints[ex2_index].Name)
                    {
                        activeAxisIndex = index;
                        break;
                    }
                }
                mainAxis = GimmeActiveAxisInWorld(node_tree[activeAxisIndex]);
            }
            else
            {
                /// no second axis, assume default.
                mainAxis = new Vector3(0, 0, 1);
            }

            return mainAxis;
        }

        private Vector3 GimmeActiveAxisInWorld(ISimNode node)
        {
            node.UpdateScene();
            Vector3 axis;
            if (node.DofType == JointType.Custom)
            {
                axis = GimmeActiveAxisInWorldForCustomJoint(node);
            }
            else if (node.DofType == JointType.Rotational)
            {
                axis = GimmeActiveAxisInWorldForRotationalJoint(node);
            }
            else
            {
                throw new NotSupportedException("Only rotational and custom joint types are supported, but value was: " + node.DofType.ToString());
            }

            return axis;
        }

        /// <summary>
        /// Calculates the global orientation of a custom joint with given node by means of a 
        /// raw joint position input. Format: A normalized a vector (x-ish, y-ish, z-ish)
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        private Vector3 GimmeActiveAxisInWorldForCustomJoint(ISimNode node)
        {
            Vector3 axis;
            // X-Rot
            if (node.Dof.JogDegreeOfFreedom == DegreeOfFreedom.CustomA)
            {
                axis = node.TransformationInWorld.GetN() * node.Dof.DegreeOfFreedomSign;
            }
            // Y-Rot
            else if (node.Dof.JogDegreeOfFreedom == DegreeOfFreedom.CustomB)
            {
                axis = node.TransformationInWorld.GetO() * node.Dof.DegreeOfFreedomSign;
            }
            // Z-Rot
            else if (node.Dof.JogDegreeOfFreedom == DegreeOfFreedom.CustomC)
            {
                axis = node.TransformationInWorld.GetA() * node.Dof.DegreeOfFreedomSign;
            }
            else
            {
                throw new NotSupportedException("Only rotational axes (RX/RY/RZ) are supported, but value was: " + node.Dof.JogDegreeOfFreedom.ToString());
            }

            return axis;
        }


        private Vector3 GimmeActiveAxisInWorldForRotationalJoint(ISimNode node)
        {
            Vector3 axis;
            // Positive X-Rot
            if (node.Dof.JointAxis == JointAxis.PxRx)
            {
                // Positive axis types give the negated frame axis, and negative types give it
                // unchanged.
                axis = node.TransformationInWorld.GetN() * -1;
            }
            // Positive Y-Rot
            else if (node.Dof.JointAxis == JointAxis.PyRy)
            {
                axis = node.TransformationInWorld.GetO() * -1;
            }
            // Positive Z-Rot
            else if (node.Dof.JointAxis == JointAxis.PzRz)
            {
                axis = node.TransformationInWorld.GetA() * -1;
            }
            // Negative X-Rot
            else if (node.Dof.JointAxis == JointAxis.NxRx)
            {
                axis = node.TransformationInWorld.GetN();
            }
            // Negative Y-Rot
            else if (node.Dof.JointAxis == JointAxis.NyRy)
            {
                axis = node.TransformationInWorld.GetO();
            }
            // Negative Z-Rot
            else if (node.Dof.JointAxis == JointAxis.NzRz)
            {
                axis = node.TransformationInWorld.GetA();
            }
            else
            {
                throw new NotSupportedException("Only axis directions +/- X/Y/Z are supported, but value was: " + node.Dof.JointAxis.ToString());
            }

            return axis;
        }
        private void HandleOffset(int PositionerConfig, ref IList<int> indices, ref IList<int> offset_angles, ref IList<IProperty> ex_j_props, ref IList<double> currentExtJointVals)
        {
            foreach (int extJoint in Enumerable.Range(0, ResolvedJointsCountProp))
            {
                currentExtJointVals[indices[extJoint]] = (PositionerConfig == 1) ? 
                    (double)ex_j_props[extJoint].Value - offset_angles[extJoint] :
                    (double)ex_j_props[extJoint].Value + offset_angles[extJoint];
            }
        }

        private bool HandleKp3Kp5()
        {
            string s = extController.RootNode?.ValidOrDefault().Component?.ValidOrDefault().GetProperty("TrafoName")?.Value
                   .ToString();
            /// handling of KP3 connected to LANDALIA.RobotPositioner
            if (s?.StartsWith("KP3") == true)
            {
                // These trafo names stop the run with an exception. Any other setup with more than
                // two joints only reports an error.
                throw new ArgumentException(UX.LanviTix.ProcessLayer.AxisOptimisation.Properties.Resources.KP3Support);
            }
            /// same for kinematic positioner 5
            if (s?.StartsWith("KP5") == true)
            {
                throw new ArgumentException(UX.LanviTix.ProcessLayer.AxisOptimisation.Properties.Resources.KP5Support);
            }

            IoC.Get<IMessageService>()?.AppendMessage(UX.LanviTix.ProcessLayer.AxisOptimisation.Properties.Resources.TooManyExternalJointsConnected, MessageLevel.Error);
            return false;
        }

        private void SolveJointTurns(IList<int> indices, ref IList<IProperty> ex_j_props)
        {
            // the cumulative error for all turns
            foreach (int extJoint in Enumerable.Range(0, ResolvedJointsCountProp))
            {
                /// all_cands are the ALL turns for each joint. 2 turns each (2 main joints)
                List<List<CumulativeErrorAndValList>> all_cands = CalculateCandidates(indices, ref ex_j_props, extJoint);
                List<double> cumuls = new List<double>();
                List<CumulativeErrorAndValList> ls = new List<CumulativeErrorAndValList>();
                // Only the first entry of each candidate list is used, because
                // CalculateNextCandidade writes into entry 0.
                for (int i = 0; i < all_cands.Count; i++)
                {
                    cumuls.Add(all_cands[i][0].CumulativeError);
                    ls.Add(all_cands[i][0]);
                }

                /// minimum cumulative error among all_cands elements
                CumulativeErrorAndValList res = ls[cumuls.IndexOf(cumuls.Min())];
                /// set all the calculated values as the new ExJointValues
                int j = -1;
                IList<double> valsList = null;

                foreach (var st in Statements)
                {
                    foreach (var pos in st.Positions)
                    {
                        // j counts positions in statement order. It has to match the order in
                        // which the Vals were added.
                        j++;
                        valsList = pos.ExternalJointValues.ToList();
                        valsList[indices[extJoint]] = (double)res.Vals[j];
                        pos.SetExternalJoints(valsList);
                    }
                }
            }
        }

        /// this function tansforms a given direction vector, which indicates the direction of
        /// 6th axis (in global coordinate sysytem), on positioner axis z of flange coordinate system
        /// args: Matrix basenode_offset is the description of the rotation/transformation from the axis the 6th axis is mounted to, to the positioner flange's
        /// coordinate frame.
        /// Vector3 vector is the direction that points in the +z direction of the flange on which the part is mounted.
        private Vector3 TransformDirectionIjk(Vector3 vector, Matrix basenode_offset)
        {
            // This starts from a default matrix and only changes its approach direction, so the
            // result is basenode_offset's rotation applied to vector.
            Matrix pose = new Matrix();
            pose.SetA(pose.GetA());
            pose.SetN(pose.GetN());
            pose.SetO(pose.GetO());
            pose.SetP(pose.GetP());
            pose.SetIJK(vector.X, vector.Y, vector.Z);
            /// now gives the orientation of such vector in the positioner flange's coordinate system
            return (basenode_offset * pose).GetA();
        }

        private bool ValueChecks(IList<IPositionStatement> statements, int PositionerConfig)
        {
            /// check process statements
            if (statements == null)
            {
                IoC.Get<IMessageService>()?.AppendMessage(UX.LanviTix.ProcessLayer.AxisOptimisation.Properties.Resources.NoStatementGiven,
                    MessageLevel.Error);
                return false;
            }
            this.Statements = statements;
            if (Statements.Count < 1)
            {
                IoC.Get<IMessageService>()?.AppendMessage(UX.LanviTix.ProcessLayer.AxisOptimisation.Properties.Resources.NoPositionStatementsFound,
                    MessageLevel.Error);
                return false;
            }

            if (!CheckPositionStatementBases() ||
                !CheckProcessStatementTools() ||
                !CheckPositionerConfig(PositionerConfig))
            {
                return false;
            }

            /// all positions use the same base, so just take the first
            baseNode = Statements.First().Base.Node;
            baseMtx = Statements.First().Base.TransformationInReference;
            /// find the most advanced (last) positioner flange's coordinate frame node.
            positionerFlangeNode = null;
            /// find the connected ext joints.
            GetExtController(Statements.First());
            if (extController == null || extController.Joints == null || extController.Joints.Count == 0)
            {
                IoC.Get<IMessageService>()?.AppendMessage(UX.LanviTix.ProcessLayer.AxisOptimisation.Properties.Resources.NoExternalJointsConnected,
                    MessageLevel.Error);
                return false;
            }
            if (extController.Joints.Count > 2)
            {
                return HandleKp3Kp5();
            }

            return true;
        }
        #endregion
    }
}
