/*
 * Groups the kinematic node wrappers that share one drive channel, gives each a consecutive
 * external axis index from the channel's start index, and names axes "E" plus that number.
 * CheckPlausibility uses the first node as the reference: it copies supply channel, simulation,
 * axis mode and type, drive type, message disable, inversion flags, delays, controller ID and
 * coupling from that node's joint and Joint-level mada parameters into this instance. It then
 * compares each later node against those stored values and gathers the results. The stored values
 * stay on the instance and back the properties exposed through IDriveChannel. List members forward
 * to the internal list, but only Add and AddRange set AxisIndex and ParentDriveChannel on the
 * item.
 */
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.CoreUtil.Logging;
using BelneVel.MadaConfig.CodeGeneration.Interfaces;
using BelneVel.MadaConfig.CodeGeneration.PlausibilityCheck;
using BelneVel.MadaConfig.FileModel.KRCAxes;
using BelneVel.MadaConfig.FileModel.NGAxis;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace BelneVel.MadaConfig.CodeGeneration.ExternalAxisModel
{
    public class DriveChannel : IPlausibilityCheckable, IDriveChannel
    {
        /// <summary>
        /// Order matters: a node's position here gives its AxisIndex in Add and its name in
        /// GetAxisName.
        /// </summary>
        private readonly List<IKinematicNodeWrapper> kinematicNodes = new List<IKinematicNodeWrapper>();
        /// <summary>
        /// First external axis number of this channel, fixed at construction.
        /// </summary>
        private readonly int externalAxisStartIndex;
        private readonly IMessageLogger logger;

        /// <summary>
        /// Backing field; its private setter also keeps AxisFile in step.
        /// </summary>
        private string axisGroupName;
        /// <summary>
        /// Holds the first node's joint AxisMode in its original enum type, so CheckAxisMode can
        /// compare it directly; AxisMode holds the same value converted by name to axisMode.
        /// </summary>
        private AxisModeExecution internalAxisMode;

        #region Constructor 

        /// <summary>
        /// Example: axisStartIndex 7 gives AxisGroupName "E7" and AxisFile "E7.xml", and axisId
        /// becomes DriveChannelId.
        /// </summary>
        public DriveChannel(int axisId, int axisStartIndex, IMessageLogger logger)
        {
            this.DriveChannelId = axisId;
            this.externalAxisStartIndex = axisStartIndex;
            // Must come after the field is set on the previous line, because
            // ExternalAxisStartIndex reads that field and would otherwise yield 0.
            this.AxisGroupName = "E" + this.ExternalAxisStartIndex.ToString();
            this.logger = logger;
        }

        #endregion

        #region public properties

        public int DriveChannelId { get; private set; }

        public string AxisGroupName
        {
            get => this.axisGroupName;
            private set
            {
                this.axisGroupName = value;
                this.AxisFile = value + ".xml";
            }
        }

        public int ControllerTypeId { get; set; }

        public string AxisFile { get; private set; }

        public int ExternalAxisStartIndex
        {
            get
            {
                return this.externalAxisStartIndex;
            }
        }

        public axisMode AxisMode { get; set; }

        public AxisTypeEnum AxisType { get; set; }

        public bool Simulation { get; set; }

        public int SupplyChannel { get; set; }

        /// <summary>
        /// Written only by SetAxisDataNodeValues, from the first node's Joint-level
        /// "MessageDisable" parameter.
        /// </summary>
        public uint MessageDisable { get; private set; }

        public bool InversionPosition { get; set; }

        public bool InversionVelocity { get; set; }

        public bool InversionTorque { get; set; }

        public bool Coupling { get; set; }

        /// <summary>
        /// ActValue and CmdValue hold the first node's "DelayActValue" and "DelayCmdValue"
        /// parameters.
        /// </summary>
        public double ActValue { get; set; }

        public double CmdValue { get; set; }

        #endregion

        #region public methods

        /// <summary>
        /// Performs the plausibility check.
        /// </summary>
        public IPlausibilityCheckResult CheckPlausibility()
        {
            PlausibilityCheckResult result = new PlausibilityCheckResult { ResultName = "AxisGroupCheck " };

            // The first node supplies the reference values that every later node is compared
            // against.
            bool isFirstNode = true;
            foreach (IKinematicNodeWrapper node in this.kinematicNodes)
            {
                // Runs for every node, the first included.
                result.Add(this.CheckAxisControlType(node));

                if (isFirstNode)
                {
                    try
                    {
                        // int.Parse throws on a null or non-numeric supply channel; the catch
                        // below marks the result and then rethrows.
                        this.SupplyChannel = int.Parse(node.KinematicNode.Joint.SupplyChannel);
                        this.Simulation = node.KinematicNode.Joint.Simulation;
                        // These setters run in sequence, so a parse failure partway through leaves
                        // some properties set from this node and others unchanged.
                        this.SetAxisDataNodeValues(node);
                        this.SetInversionNodeValues(node);
                        this.SetDelayNodeValues(node);
                        this.SetControllerTypeIndex(node);
                        this.Coupling = node.KinematicNode.Joint.Coupling;
                    }
                    catch (Exception)
                    {
                        // The flags are set before the exception is rethrown, so the caller
                        // receives the exception and this method returns no result.
                        result.HasErrors = true;
                        result.HasUnresolvedErrors = true;
                        throw;
                    }
                }
                else
                {
                    // Later nodes are compared for coupling, simulation, supply channel, axis type,
                    // axis mode and inversion; the other compare methods are not called from here.
                    result.Add(this.CheckCoupling(node));
                    result.Add(this.CheckSimulation(node));
                    result.Add(this.CheckSupplyChannel(node));
                    result.Add(this.CheckAxisType(node));
                    result.Add(this.CheckAxisMode(node));
                    result.Add(this.CheckInversionNode(node));
                }

                isFirstNode = false;

                // Stops at the first unresolved error. Example: with three nodes, if the second
                // fails the coupling check, the third is not checked. An empty channel returns a
                // result with no errors and leaves every property unchanged.
                if (result.HasUnresolvedErrors)
                {
                    break;
                }
            }

            return result;
        }

        public IEnumerator<IKinematicNodeWrapper> GetEnumerator()
        {
            return this.kinematicNodes.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        public axisType DriveType { get; set; }

        public void Add(IKinematicNodeWrapper item)
        {
            // Example: with start index 7 and two nodes already present, the new node gets
            // AxisIndex 9.
            item.AxisIndex = this.ExternalAxisStartIndex + this.kinematicNodes.Count;
            item.ParentDriveChannel = this;
            this.kinematicNodes.Add(item);
        }

        /// <summary>
        /// Only empties the list; channel values stored by an earlier check stay in place.
        /// </summary>
        public void Clear()
        {
            this.kinematicNodes.Clear();
        }

        public bool Contains(IKinematicNodeWrapper item)
        {
            return this.kinematicNodes.Contains(item);
        }

        public void CopyTo(IKinematicNodeWrapper[] array, int arrayIndex)
        {
            this.kinematicNodes.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// AxisIndex on the remaining nodes is not recomputed, while GetAxisName uses the current
        /// list position.
        /// </summary>
        public bool Remove(IKinematicNodeWrapper item)
        {
            return this.kinematicNodes.Remove(item);
        }

        public int Count
        {
            get
            {
                return this.kinematicNodes.Count;
            }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public int IndexOf(IKinematicNodeWrapper item)
        {
            return this.kinematicNodes.IndexOf(item);
        }

        public void Insert(int index, IKinematicNodeWrapper item)
        {
            // Unlike Add, this does not set AxisIndex or ParentDriveChannel on the item.
            this.kinematicNodes.Insert(index, item);
        }

        public void RemoveAt(int index)
        {
            this.kinematicNodes.RemoveAt(index);
        }

        public IKinematicNodeWrapper this[int index]
        {
            get
            {
                return this.kinematicNodes[index];
            }
            set
            {
                // Replaces the item without setting its AxisIndex or ParentDriveChannel.
                this.kinematicNodes[index] = value;
            }
        }

        /// <summary>
        /// Returns an axis name if the given kinematic node is part of the drive channel
        /// </summary>
        public string GetAxisName(IKinematicNodeWrapper kinematicNodeWrapper)
        {
            // The name comes from the current list position. Example: start index 7 and the node
            // at position 2 give "E9". A node not in the list throws InvalidOperationException.
            if (this.Contains(kinematicNodeWrapper))
            {
                return "E" + (this.externalAxisStartIndex + this.IndexOf(kinematicNodeWrapper)).ToString();
            }

            throw new InvalidOperationException();
        }

        /// <summary>
        /// Goes through Add, so items are numbered in enumeration order after any nodes already
        /// present.
        /// </summary>
        public void AddRange(IEnumerable<IKinematicNodeWrapper> collection)
        {
            foreach (var item in collection)
            {
                this.Add(item);
            }
        }

        #endregion

        #region private method

        /// <summary>
        /// Read straight from the joint, not from the mada parameters.
        /// </summary>
        private static AxisTypeEnum GetAxisType(IKinematicNodeWrapper kinematicNodeWrapper)
        {
            return kinematicNodeWrapper.KinematicNode.Joint.AxisType;
        }

        /// <summary>
        /// Enum.Parse matches the parameter text to an axisType member name, case-sensitively, and
        /// throws on null or an unknown name.
        /// </summary>
        private static axisType GetDriveType(IKinematicNodeWrapper kinematicNodeWrapper)
        {
            string driveType = kinematicNodeWrapper.MadaParameterProvider.GetValue(MadaLevel.Joint, "DriveType");
            return (axisType)Enum.Parse(typeof(axisType), driveType);
        }

        /// <summary>
        /// Convert.ToUInt32 returns 0 for a null string and throws on non-numeric or negative text.
        /// </summary>
        private static uint GetMessageDisable(IKinematicNodeWrapper kinematicNodeWrapper)
        {
            string messageDisable = kinematicNodeWrapper.MadaParameterProvider.GetValue(MadaLevel.Joint, "MessageDisable");
            return Convert.ToUInt32(messageDisable, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Accepts "True" or "False" in any letter case; null gives false, and any other text
        /// throws FormatException.
        /// </summary>
        private static bool GetBoolParameter(IKinematicNodeWrapper kinematicNodeWrapper, string dataName)
        {
            string madaData = kinematicNodeWrapper.MadaParameterProvider.GetValue(MadaLevel.Joint, dataName);
            return Convert.ToBoolean(madaData, CultureInfo.InvariantCulture);
        }
        
        /// <summary>
        /// Invariant culture means "." is the decimal separator; null gives 0.
        /// </summary>
        private static double GetDoubleParameter(IKinematicNodeWrapper kinematicNodeWrapper, string dataName)
        {
            string madaData = kinematicNodeWrapper.MadaParameterProvider.GetValue(MadaLevel.Joint, dataName);
            return Convert.ToDouble(madaData, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// With more than one node, both the channel's Coupling (taken from the first node) and
        /// this node's joint Coupling must be true. The first failing condition returns early, so
        /// at most one message is set.
        /// </summary>
        private IPlausibilityCheckResult CheckCoupling(IKinematicNodeWrapper kinematicNodeWrapper)
        {
            PlausibilityCheckResult result = new PlausibilityCheckResult { ResultName = "CouplingCheck" };

            if (this.Count > 1 && !this.Coupling)
            {
                result.HasErrors = true;
                result.HasUnresolvedErrors = true;
                // Coupling and simulation failures put their message on the result; the other
                // checks log through the logger instead.
                result.SetMessage("CouplingCheckFailed", this.DriveChannelId);

                return result;
            }
            
            if (this.Count > 1 && !kinematicNodeWrapper.KinematicNode.Joint.Coupling)
            {
                result.HasErrors = true;
                result.HasUnresolvedErrors = true;
                result.SetMessage("CouplingCheckFailed", this.DriveChannelId);
            }

            return result;
        }

        /// <summary>
        /// Fails when the node's Joint-level "ControlType" parameter is null or empty; the value
        /// itself is not checked.
        /// </summary>
        private IPlausibilityCheckResult CheckAxisControlType(IKinematicNodeWrapper kinematicNodeWrapper)
        {
            PlausibilityCheckResult result = new PlausibilityCheckResult
            {
                ResultName = "AxisControlTypeCheck " + kinematicNodeWrapper.KinematicNode.Joint.DisplayName
            };

            if (string.IsNullOrEmpty(kinematicNodeWrapper.MadaParameterProvider.GetValue(MadaLevel.Joint, "ControlType")))
            {
                result.HasErrors = true;
                result.HasUnresolvedErrors = true;
                this.logger.AddError("ControlTypeCheckFailed", this.DriveChannelId);
            }

            return result;
        }

        private IPlausibilityCheckResult CheckAxisType(IKinematicNodeWrapper kinematicNodeWrapper)
        {
            PlausibilityCheckResult result = new PlausibilityCheckResult
            {
                ResultName = "CheckAxisType " + kinematicNodeWrapper.KinematicNode.Joint.DisplayName
            };

            // An exception while reading the axis type marks the result as failed without logging
            // a message.
            try
            {
                if (GetAxisType(kinematicNodeWrapper) != this.AxisType)
                {
                    result.HasErrors = true;
                    result.HasUnresolvedErrors = true;
                    this.logger.AddError("AxisTypeCheckFailed", this.DriveChannelId);
                }
            }
            catch (Exception)
            {
                result.HasErrors = true;
                result.HasUnresolvedErrors = true;
            }

            return result;
        }

        private IPlausibilityCheckResult CheckAxisMode(IKinematicNodeWrapper kinematicNodeWrapper)
        {
            PlausibilityCheckResult result = new PlausibilityCheckResult
            {
                ResultName = "CheckAxisMode " + kinematicNodeWrapper.KinematicNode.Joint.DisplayName
            };

            // Compared with the mode stored from the first node, not with the converted AxisMode
            // property.
            if (this.internalAxisMode != kinematicNodeWrapper.KinematicNode.Joint.AxisMode)
            {
                result.HasErrors = true;
                result.HasUnresolvedErrors = true;
                this.logger.AddError("AxisModeCheckFailed", this.DriveChannelId);
            }
            
            return result;
        }

        private IPlausibilityCheckResult CheckSupplyChannel(IKinematicNodeWrapper kinematicNodeWrapper)
        {
            PlausibilityCheckResult result = new PlausibilityCheckResult
            {
                ResultName = "CheckSupplyChannel " + kinematicNodeWrapper.KinematicNode.Joint.DisplayName
            };

            // This int.Parse has no catch here, so a non-numeric supply channel on a later node
            // throws out of CheckPlausibility.
            if (this.SupplyChannel != int.Parse(kinematicNodeWrapper.KinematicNode.Joint.SupplyChannel))
            {
                result.HasErrors = true;
                result.HasUnresolvedErrors = true;
                this.logger.AddError("SupplyChannelCheckFailed", this.DriveChannelId);
            }

            return result;
        }

        private IPlausibilityCheckResult CheckSimulation(IKinematicNodeWrapper kinematicNodeWrapper)
        {
            PlausibilityCheckResult result = new PlausibilityCheckResult
            {
                ResultName = "SimulationCheck " + kinematicNodeWrapper.KinematicNode.Joint.DisplayName
            };

            if (kinematicNodeWrapper.KinematicNode.Joint.Simulation != this.Simulation)
            {
                result.HasErrors = true;
                result.HasUnresolvedErrors = true;
                result.SetMessage("SimulationCheckFailed", this.DriveChannelId);
            }

            return result;
        }

        /// <summary>
        /// Compares the node's Joint-level "MessageDisable" value with the stored one; on mismatch
        /// only HasUnresolvedErrors is set, not HasErrors.
        /// </summary>
        private IPlausibilityCheckResult CheckMessageDisable(IKinematicNodeWrapper kinematicNodeWrapper)
        {
            PlausibilityCheckResult result = new PlausibilityCheckResult
            {
                ResultName = "MessageDisableCheck " + kinematicNodeWrapper.KinematicNode.Joint.DisplayName
            };

            if (GetMessageDisable(kinematicNodeWrapper) != this.MessageDisable)
            {
                result.HasUnresolvedErrors = true;
                this.logger.AddError("MessageDisableCheckFailed", this.DriveChannelId);
            }

            return result;
        }
        
        private IPlausibilityCheckResult CheckDelayNode(IKinematicNodeWrapper kinematicNodeWrapper)
        {
            PlausibilityCheckResult result = new PlausibilityCheckResult
            {
                ResultName = "DelayNodeCheck " + kinematicNodeWrapper.KinematicNode.Joint.DisplayName
            };

            bool hasError = false;

            // Uses exact double equality; the "|=" form reads both parameters even after the first
            // mismatch, and only one message is logged.
            hasError |= this.ActValue != GetDoubleParameter(kinematicNodeWrapper, "DelayActValue");
            hasError |= this.CmdValue != GetDoubleParameter(kinematicNodeWrapper, "DelayCmdValue");

            result.HasUnresolvedErrors = hasError;

            if (hasError)
            {
                this.logger.AddError("DelayNodeCheckFailed", this.DriveChannelId);
            }

            return result;
        }

        /// <summary>
        /// Any mismatch among the three inversion flags gives one logged error. HasErrors stays
        /// unset, but HasUnresolvedErrors still stops the loop in CheckPlausibility.
        /// </summary>
        private IPlausibilityCheckResult CheckInversionNode(IKinematicNodeWrapper kinematicNodeWrapper)
        {
            PlausibilityCheckResult result = new PlausibilityCheckResult
            {
                ResultName = "InversionNodeCheck " + kinematicNodeWrapper.KinematicNode.Joint.DisplayName
            };

            bool hasError = false;
            hasError |= this.InversionPosition != GetBoolParameter(kinematicNodeWrapper, "InversionPosition");
            hasError |= this.InversionVelocity != GetBoolParameter(kinematicNodeWrapper, "InversionVelocity");
            hasError |= this.InversionTorque != GetBoolParameter(kinematicNodeWrapper, "InversionTorque");

            result.HasUnresolvedErrors = hasError;

            if (hasError)
            {
                this.logger.AddError("InversionModeCheckFailed", this.DriveChannelId);
            }

            return result;
        }

        private IPlausibilityCheckResult CheckControllerTypeIndex(IKinematicNodeWrapper kinematicNodeWrapper)
        {
            // No ResultName is set on this result.
            PlausibilityCheckResult result = new PlausibilityCheckResult();

            // Compares the stored ControllerTypeId with the "ID" value read under "Controller" at
            // Joint level.
            if (this.ControllerTypeId != Convert.ToInt32(kinematicNodeWrapper.MadaParameterProvider.GetValue(MadaLevel.Joint, "ID", "Controller")))
            {
                result.HasUnresolvedErrors = true;
                this.logger.AddError("ControllerTypeIndexCheckFailed", this.DriveChannelId);
            }

            return result;
        }
        
        private void SetAxisDataNodeValues(IKinematicNodeWrapper kinematicNodeWrapper)
        {
            this.Simulation = kinematicNodeWrapper.KinematicNode.Joint.Simulation;

            this.internalAxisMode = kinematicNodeWrapper.KinematicNode.Joint.AxisMode;
            // Converts by member name, so every AxisModeExecution name in use must also exist in
            // axisMode; otherwise Enum.Parse throws, and CheckPlausibility rethrows.
            this.AxisMode = (axisMode)Enum.Parse(typeof(axisMode), this.internalAxisMode.ToString());

            this.AxisType = GetAxisType(kinematicNodeWrapper);
            // DriveType and MessageDisable can throw on a missing or malformed parameter, which
            // aborts the first-node setup.
            this.DriveType = GetDriveType(kinematicNodeWrapper);
            this.MessageDisable = GetMessageDisable(kinematicNodeWrapper);
        }

        private void SetDelayNodeValues(IKinematicNodeWrapper kinematicNodeWrapper)
        {
            this.ActValue = GetDoubleParameter(kinematicNodeWrapper, "DelayActValue");
            this.CmdValue = GetDoubleParameter(kinematicNodeWrapper, "DelayCmdValue");
        }

        private void SetInversionNodeValues(IKinematicNodeWrapper kinematicNodeWrapper)
        {
            this.InversionPosition = GetBoolParameter(kinematicNodeWrapper, "InversionPosition");
            this.InversionVelocity = GetBoolParameter(kinematicNodeWrapper, "InversionVelocity");
            this.InversionTorque = GetBoolParameter(kinematicNodeWrapper, "InversionTorque");
        }

        private void SetControllerTypeIndex(IKinematicNodeWrapper kinematicNodeWrapper)
        {
            // Convert.ToInt32 uses the current culture here and returns 0 for a null value.
            this.ControllerTypeId = Convert.ToInt32(kinematicNodeWrapper.MadaParameterProvider.GetValue(MadaLevel.Joint, "ID", "Controller"));
        }

        #endregion
    }
}
