/*
 * Presents two simulation actions tied to one digital output port as editable properties for a
 * property editor. One action carries a hidden Value of true and the other a Value of false. The
 * constructor finds existing actions in the component's action container by their hidden Port and
 * Value properties, then brings their properties up to date. The pair's kind is not stored: it is
 * worked out from the two action names each time it is read. Setting the kind removes both
 * actions, builds new ones with the properties that kind needs, and raises
 * PropertyCollectionChanged.
 */
using LanviTix.Properties;
using LanviTix.Programming.Statements.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace LanviTix.Programming.Statements.PropertyEditor
{
    /// <summary>
    /// No field records the pair kind, so TrueAction and FalseAction are the only state that
    /// decides what GetProperties yields.
    /// </summary>
    public sealed class ActionConfiguration : IPropertyProvider, INotifyPropertyCollectionChanged
    {
        /// <summary>
        /// Kinds of action pair. None means both actions are absent. Unsupported covers any
        /// combination GetActionTypeForActionPair cannot match, and it hides every property.
        /// </summary>
        private enum ActionConfigurationPairType
        {
            None,
            GraspAndRelease,
            ToolMountUnmount,
            TraceOnOff,
            SweptVolumeOnOff,
            Unsupported,
        }

        /// <summary>
        /// Kinds of single action. Member names double as action names: CreateAction writes
        /// ToString() into ISimAction.Name, and GetActionTypeForAction matches names back
        /// case-insensitively. Renaming a member therefore changes which stored actions are
        /// recognized. None stands for a missing action and Unknown for an unmatched name.
        /// </summary>
        private enum ActionConfigurationType
        {
            None,
            Grasp,
            Release,
            MountTool,
            UnmountTool,
            TraceOn,
            TraceOff,
            SweptVolumeOn,
            SweptVolumeOff,
            Unknown,
        }

        /// <summary>
        /// FindActionForKrcIndex reads OutputSignalMap and ActionContainer, so both are assigned
        /// before the two searches. Nothing is created here, so an output with no matching actions
        /// reads as the None pair.
        /// </summary>
        public ActionConfiguration(IActionContainer actionContainer, 
                                   ISignalMap outputSignalMap,
                                   int outputIndex,
                                   IApplication application,
                                   ILocalizationService localization)
        {
            ActionContainer = actionContainer;
            OutputSignalMap = outputSignalMap;
            OutputIndex = outputIndex;
            Application = application;
            Localization = localization;

            // The true action is the valid action on this port whose Value property holds true;
            // either search can return null, and EnsureProperties then does nothing.
            TrueAction = FindActionForKrcIndex(outputIndex, true);
            EnsureProperties(TrueAction);

            FalseAction = FindActionForKrcIndex(outputIndex, false);
            EnsureProperties(FalseAction);
        }

        /// <summary>
        /// Raised after ActionType has replaced both actions, signalling that the set GetProperties
        /// yields has changed.
        /// </summary>
        public event EventHandler PropertyCollectionChanged;

        /// <summary>
        /// Lazy iterator: ActionType, TrueAction and FalseAction are read during enumeration, so
        /// the results reflect the actions at that moment. An Unsupported pair yields nothing, not
        /// even the kind selector, so such an output cannot be switched from here.
        /// </summary>
        public IEnumerable<IPropertyDescriptor> GetProperties()
        {
            if (ActionType == ActionConfigurationPairType.Unsupported)
            {
                yield break;
            }

            // The kind selector. Writing it goes through the ActionType setter, which rebuilds
            // both actions and raises PropertyCollectionChanged. Only the four kinds from
            // GetAllowedActionTypeValues are offered.
            yield return PropertySetup
                .For(Resources.OutputSimulationAction,
                     () => ActionType,
                     v =>
                     {
                         ActionType = v;
                     })
                .SetAllowedValues(
                    GetAllowedActionTypeValues())
                .WithGroup(Resources.ActionConfigurationCategory);

            if (TrueAction != null)
            {
                // Each action property gets a localized name and description, and is grouped under
                // a heading chosen by the pair kind; for example, GraspAndRelease puts these under
                // the grasp category.
                foreach (IProperty property in TrueAction.Properties)
                {
                    yield return PropertySetup.For(property)
                                              .WithDisplayName(GetDisplayName(property))
                                              .WithDescription(GetDescription(property))
                                              .WithCategory(GetTrueCategory(ActionType));
                }

                // Trace pairs get an extra node picker, which reads and writes the true action's
                // hidden Attached string through AttachedNode.
                if (ActionType == ActionConfigurationPairType.TraceOnOff)
                {
                    yield return PropertySetup.For(Resources.TraceActionAttachToName,
                                                    () => AttachedNode,
                                                    v =>
                                                    {
                                                        AttachedNode = v;
                                                    })
                        .WithDescription(Resources.TraceActionAttachToDescription)
                        .WithCategory(GetTrueCategory(ActionType));
                }
            }

            // The false action's properties are grouped under the false-side category of the same
            // pair kind.
            if (FalseAction != null)
            {
                foreach (IProperty property in FalseAction.Properties)
                {
                    yield return PropertySetup.For(property)
                                              .WithDisplayName(GetDisplayName(property))
                                              .WithDescription(GetDescription(property))
                                              .WithCategory(GetFalseCategory(ActionType));
                }
            }
        }

        /// <summary>
        /// A node reference stored as text in the true action's Attached property, in the form
        /// ComponentName::NodeName; for example, node Tcp on component Robot becomes Robot::Tcp.
        /// The getter resolves that text through ComponentHelper.ResolveNode. With no true action
        /// or no Attached property, the getter returns null and the setter does nothing. Setting
        /// null stores an empty string.
        /// </summary>
        public ISimNode AttachedNode
        { 
            get
            {
                var action = TrueAction;
                var property = action?.Properties.FirstOrDefault(p => p.Name == "Attached");
                if (property != null)
                {
                    return ComponentHelper.ResolveNode(Application, property.Value as string);
                }

                return null;
            }
            set
            {
                var action = TrueAction;
                var property = action?.Properties.FirstOrDefault(p => p.Name == "Attached");
                if (property != null)
                {
                    property.Value = value == null ? string.Empty : string.Format(value.Component.Name + "::" + value.Name);
                }
            }
        }

        public IActionContainer ActionContainer { get; }
        public ISignalMap OutputSignalMap { get; }
        public int OutputIndex { get; }
        /// <summary>
        /// The component that owns the action container. It supplies the interface list and the
        /// root node used for swept geometry.
        /// </summary>
        public ISimComponent Component => ActionContainer.Node.Component;
        /// <summary>
        /// Resolved again on every read. CreateUsingToolProperty and UpdateUsingToolAllowedValues
        /// leave the choice list empty when this is null.
        /// </summary>
        public IRobotController Controller => Component.GetRobot().RobotController;
        /// <summary>
        /// The action with Value true on this output's port. It is null when none was found or when
        /// the current kind is None.
        /// </summary>
        public ISimAction TrueAction { get; private set; }
        public ISimAction FalseAction { get; private set; }
        public IApplication Application { get; }
        public ILocalizationService Localization { get; }

        /// <summary>
        /// Derived from the two action names on every read rather than cached. The setter always
        /// rebuilds both actions, even when the new kind equals the current one, so their
        /// properties return to their defaults. The event fires only after both replacements are in
        /// place.
        /// </summary>
        private ActionConfigurationPairType ActionType
        {
            get
            {
                return GetActionTypeForActionPair(TrueAction, FalseAction);
            }
            set
            {
                UpdateActions(value);
                PropertyCollectionChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Factory for a program statement. It returns null when the executor's component has no
        /// ActionContainer behavior named Actions, or when the executor has no digital output map.
        /// The application and localization services come from the IoC container.
        /// </summary>
        public static ActionConfiguration CreateActionConfiguration(IStatement statement, int outputIndex)
        {
            GetActions(statement, out var actionContainer, out var signalMap);
            if (actionContainer != null && signalMap != null)
            {
                return new ActionConfiguration(actionContainer, signalMap, outputIndex, Caliburn.Micro.IoC.Get<IApplication>(),
                                               Caliburn.Micro.IoC.Get<ILocalizationService>());
            }
            return null;
        }

        /// <summary>
        /// Only matching true/false combinations give a named kind: Grasp with Release, MountTool
        /// with UnmountTool, TraceOn with TraceOff, or two missing actions. Anything else returns
        /// Unsupported, for example Grasp with a missing false action, or TraceOn paired with
        /// Release. No case returns SweptVolumeOnOff, so a SweptVolumeOn/SweptVolumeOff pair also
        /// reads as Unsupported.
        /// </summary>
        private static ActionConfigurationPairType GetActionTypeForActionPair(ISimAction trueAction, ISimAction falseAction)
        {
            switch (GetActionTypeForAction(trueAction))
            {
                case ActionConfigurationType.Grasp:
                    {
                        if (GetActionTypeForAction(falseAction) == ActionConfigurationType.Release)
                        {
                            return ActionConfigurationPairType.GraspAndRelease;
                        }
                        break;
                    }
                case ActionConfigurationType.MountTool:
                    {
                        if (GetActionTypeForAction(falseAction) == ActionConfigurationType.UnmountTool)
                        {
                            return ActionConfigurationPairType.ToolMountUnmount;
                        }
                        break;
                    }
                case ActionConfigurationType.None:
                    {
                        if (GetActionTypeForAction(falseAction) == ActionConfigurationType.None)
                        {
                            return ActionConfigurationPairType.None;
                        }
                        break;
                    }
                case ActionConfigurationType.TraceOn:
                    {
                        if (GetActionTypeForAction(falseAction) == ActionConfigurationType.TraceOff)
                        {
                            return ActionConfigurationPairType.TraceOnOff;
                        }
                        break;
                    }
                default:
                    break;
            }

            return ActionConfigurationPairType.Unsupported;
        }

        /// <summary>
        /// A null action maps to None. Otherwise the action name is compared case-insensitively
        /// with every member name, so "grasp" gives Grasp. A null name, or one matching no member,
        /// gives Unknown. An action literally named None or Unknown maps to that member.
        /// </summary>
        private static ActionConfigurationType GetActionTypeForAction(ISimAction simAction)
        {
            if (simAction == null)
            {
                return ActionConfigurationType.None;
            }

            var values = Enum.GetValues(typeof(ActionConfigurationType));
            foreach (ActionConfigurationType value in values)
            {
                if (simAction.Name != null
                        && simAction.Name.Equals(value.ToString(), StringComparison.InvariantCultureIgnoreCase))
                {
                    return value;
                }
            }
            return ActionConfigurationType.Unknown;
        }

        /// <summary>
        /// Gives the true-side action type for a pair kind. Unsupported maps to Unknown, which
        /// CreateActionProperties rejects with an exception.
        /// </summary>
        private static ActionConfigurationType GetTrueActionTypeForPair(ActionConfigurationPairType pairType)
        {
            switch (pairType)
            {
                case ActionConfigurationPairType.None:
                    return ActionConfigurationType.None;
                case ActionConfigurationPairType.GraspAndRelease:
                    return ActionConfigurationType.Grasp;
                case ActionConfigurationPairType.ToolMountUnmount:
                    return ActionConfigurationType.MountTool;
                case ActionConfigurationPairType.TraceOnOff:
                    return ActionConfigurationType.TraceOn;
                case ActionConfigurationPairType.SweptVolumeOnOff:
                    return ActionConfigurationType.SweptVolumeOn;
                default:
                    break;
            }

            return ActionConfigurationType.Unknown;
        }

        /// <summary>
        /// False-side counterpart of GetTrueActionTypeForPair; for example, TraceOnOff gives
        /// TraceOff and None gives None.
        /// </summary>
        private static ActionConfigurationType GetFalseActionTypeForPair(ActionConfigurationPairType pairType)
        {
            switch (pairType)
            {
                case ActionConfigurationPairType.None:
                    return ActionConfigurationType.None;
                case ActionConfigurationPairType.GraspAndRelease:
                    return ActionConfigurationType.Release;
                case ActionConfigurationPairType.ToolMountUnmount:
                    return ActionConfigurationType.UnmountTool;
                case ActionConfigurationPairType.TraceOnOff:
                    return ActionConfigurationType.TraceOff;
                case ActionConfigurationPairType.SweptVolumeOnOff:
                    return ActionConfigurationType.SweptVolumeOff;
                default:
                    break;
            }

            return ActionConfigurationType.Unknown;
        }

        /// <summary>
        /// Choices for the kind selector, in display order. SweptVolumeOnOff and Unsupported are
        /// not in the list, so the editor cannot select them.
        /// </summary>
        private static IEnumerable<AllowedValue> GetAllowedActionTypeValues()
        {
            yield return new AllowedValue(ActionConfigurationPairType.None, Resources.NoneAction);
            yield return new AllowedValue(ActionConfigurationPairType.TraceOnOff, Resources.TraceOnOffAction);
            yield return new AllowedValue(ActionConfigurationPairType.GraspAndRelease, Resources.GraspReleaseAction);
            yield return new AllowedValue(ActionConfigurationPairType.ToolMountUnmount, Resources.ToolMountUnmountAction);
        }

        /// <summary>
        /// Category heading for the true action's properties. None and Unsupported give null.
        /// </summary>
        private static string GetTrueCategory(ActionConfigurationPairType actionType)
        {
            switch (actionType)
            {
                case ActionConfigurationPairType.GraspAndRelease:
                    return Resources.GraspCategory;
                case ActionConfigurationPairType.ToolMountUnmount:
                    return Resources.ToolMountCategory;
                case ActionConfigurationPairType.TraceOnOff:
                    return Resources.TraceOnCategory;
                case ActionConfigurationPairType.SweptVolumeOnOff:
                    return Resources.SweptVolumeOnCategory;
                default:
                    break;
            }

            return null;
        }

        private static string GetFalseCategory(ActionConfigurationPairType actionType)
        {
            switch (actionType)
            {
                case ActionConfigurationPairType.GraspAndRelease:
                    return Resources.ReleaseCategory;
                case ActionConfigurationPairType.ToolMountUnmount:
                    return Resources.ToolUnmountCategory;
                case ActionConfigurationPairType.TraceOnOff:
                    return Resources.TraceOffCategory;
                case ActionConfigurationPairType.SweptVolumeOnOff:
                    return Resources.SweptVolumeOffCategory;
                default:
                    break;
            }

            return null;
        }

        /// <summary>
        /// Hidden string slot that AttachedNode reads and writes. No value is assigned here.
        /// </summary>
        private static void CreateAttachedProperty(ISimAction action)
        {
            var attachedProperty = action.CreateProperty(typeof(string), PropertyConstraintType.None);
            attachedProperty.Name = "Attached";
            attachedProperty.IsVisible = false;
        }

        /// <summary>
        /// Keeps an existing Attached property hidden on actions found at construction; actions
        /// without one are left as they are.
        /// </summary>
        private static void UpdateAttachedProperty(ISimAction action)
        {
            var propAttached = action.Properties.FirstOrDefault(p => p.Name == "Attached");
            if (propAttached != null)
            {
                propAttached.IsVisible = false;
            }
        }

        /// <summary>
        /// The visible Material property starts as the application's material named red. A hidden
        /// Color string mirrors the chosen material's name through a change handler, so picking a
        /// material named Blue sets Color to Blue. Setting the material to null leaves Color
        /// unchanged, because the handler skips null values.
        /// </summary>
        private static void CreateColorAndMaterialProperty(ISimAction action, IApplication application)
        {
            var materialProperty = action.CreateProperty(typeof(IMaterial), PropertyConstraintType.Connectable);
            materialProperty.Name = "Material";
            materialProperty.Value = application.FindMaterial("red", false);
            materialProperty.IsVisible = true;

            var colorProperty = action.CreateProperty(typeof(string), PropertyConstraintType.Connectable);
            colorProperty.Name = "Color";
            colorProperty.Value = "red";
            colorProperty.IsVisible = false;

            materialProperty.PropertyChanged += (sender, e) =>
            {
                if (materialProperty.Value != null)
                {
                    colorProperty.Value = (materialProperty.Value as IMaterial)?.Name;
                }
            };
        }

        /// <summary>
        /// For an action that has Color but no Material, this hides Color and adds a Material found
        /// by the color's name. In both cases, Material is made editable while disconnected
        /// whenever it is a component property.
        /// </summary>
        private static void UpdateColorAndMaterialProperty(ISimAction action, IApplication application)
        {
            var colorProperty = action.Properties.FirstOrDefault(p => p.Name == "Color");
            var materialProperty = action.Properties.FirstOrDefault(p => p.Name == "Material");

            if (colorProperty != null && materialProperty == null)
            {
                colorProperty.IsVisible = false;

                materialProperty = action.CreateProperty(typeof(IMaterial), PropertyConstraintType.Connectable);
                materialProperty.Name = "Material";
                materialProperty.Value = application.FindMaterial((string)colorProperty.Value, false);
                materialProperty.IsVisible = true;
            }

            if (materialProperty is IComponentProperty compProperty)
            {
                compProperty.IsEditableWhenDisconnected = true;
            }
        }

        /// <summary>
        /// Boolean flag on the SweptVolumeOff action, starting at false.
        /// </summary>
        private static void CreateStoreGeometryProperty(ISimAction action)
        {
            var showShapeProperty = action.CreateProperty(typeof(bool), PropertyConstraintType.None);
            showShapeProperty.Name = "StoreGeometry";
            showShapeProperty.Value = false;
        }

        /// <summary>
        /// Stores a cube-shaped size: a size of 100 gives (100, 100, 100).
        /// </summary>
        private static void CreateDetectionVolumeSizeProperty(ISimAction action, double size)
        {
            var detectionProperty = action.CreateProperty(typeof(Vector3), PropertyConstraintType.None);
            detectionProperty.Name = "DetectionVolumeSize";
            detectionProperty.Value = new Vector3(size, size, size);
        }

        /// <summary>
        /// Connectable double starting at 25.0 with a unit magnitude of 1.0; Release and
        /// UnmountTool actions get it.
        /// </summary>
        private static void CreateGravityDirectionProperty(ISimAction action)
        {
            var property = action.CreateProperty(typeof(double), PropertyConstraintType.Connectable);
            property.Name = "GravityDirection";
            property.Value = 25.0;
            property.SetUnitMagnitude(1.0);
        }

        /// <summary>
        /// Choice list of the controller's tool names, followed by its base names when includeBases
        /// is true. For example, tools T1 and T2 plus base B1 give T1, T2, B1. With a null
        /// controller the list stays empty. No value is assigned in either case.
        /// </summary>
        private static void CreateUsingToolProperty(ISimAction action, IRobotController controller, bool includeBases)
        {
            var usingToolProperty = action.CreateProperty(typeof(string), PropertyConstraintType.Choice);
            usingToolProperty.Name = "UsingTool";

            usingToolProperty.AllowedValues.Clear();
            if (controller == null)
            {
                return;
            }

            var tools = controller.Tools;
            var toolCount = tools.Count;
            if (tools.Count > 0)
            {
                for (int i = 0; i < toolCount; i++)
                {
                    string name = tools[i].Name;
                    usingToolProperty.AllowedValues.Add(new PropertyAllowedValue(name, name, name));
                }
            }

            if (includeBases)
            {
                var bases = controller.Bases;
                var baseCount = bases.Count;
                if (bases.Count > 0)
                {
                    for (int i = 0; i < baseCount; i++)
                    {
                        string name = bases[i].Name;
                        usingToolProperty.AllowedValues.Add(new PropertyAllowedValue(name, name, name));
                    }
                }
            }
        }

        /// <summary>
        /// Brings an existing UsingTool property up to date. A non-Choice property is deleted and
        /// recreated as a Choice, with the old value copied back. A Choice property only has its
        /// allowed values rebuilt. Actions without UsingTool are left alone.
        /// </summary>
        private static void UpdateUsingToolProperty(ISimAction action, IRobotController controller, bool includeBases)
        {
            var toolProperty = action.Properties.FirstOrDefault(p => p.Name == "UsingTool");
            if (toolProperty == null)
            {
                return;
            }

            if (toolProperty.ConstraintType != PropertyConstraintType.Choice)
            {
                var value = toolProperty.Value;
                action.DeleteProperty(toolProperty);

                CreateUsingToolProperty(action, controller, includeBases);
                // First rather than FirstOrDefault, because CreateUsingToolProperty has just added
                // the property.
                action.Properties.First(p => p.Name == "UsingTool").Value = value;
            }
            else
            {
                UpdateUsingToolAllowedValues(toolProperty, controller, includeBases);
            }
        }

        /// <summary>
        /// The value is read before the list is cleared and written back after it is rebuilt, so
        /// the current selection is carried across. With a null controller the list ends up empty.
        /// </summary>
        private static void UpdateUsingToolAllowedValues(IProperty property, IRobotController controller, bool includeBases)
        {
            var value = property.Value;
            property.AllowedValues.Clear();
            if (controller != null)
            {
                foreach (var tool in controller.Tools)
                {
                    string name = tool.Name;
                    property.AllowedValues.Add(new PropertyAllowedValue(name, name, name));
                }

                if (includeBases)
                {
                    foreach (var tool in controller.Bases)
                    {
                        string name = tool.Name;
                        property.AllowedValues.Add(new PropertyAllowedValue(name, name, name));
                    }
                }
            }
            property.Value = value;
        }

        /// <summary>
        /// Choice of the names of every ISimInterface behavior on the given component, with the
        /// first name becoming the value. With no interfaces, the list is empty and no value is
        /// set.
        /// </summary>
        private static void CreateInterfaceProperty(ISimAction action, ISimComponent robotComponent)
        {
            var interfaceProperty = action.CreateProperty(typeof(string), PropertyConstraintType.Choice);
            interfaceProperty.Name = "Interface";

            var interfaces = robotComponent.Behaviors.OfType<ISimInterface>().ToList();

            interfaceProperty.AllowedValues.Clear();

            if (interfaces.Count > 0)
            {
                foreach (var inter in interfaces)
                {
                    interfaceProperty.AllowedValues.Add(new PropertyAllowedValue(inter.Name, inter.Name, inter.Name));
                }

                interfaceProperty.Value = interfaceProperty.AllowedValues.First().Name;
            }
        }

        /// <summary>
        /// Converts only a non-Choice Interface property: it deletes the property, recreates it as
        /// a Choice with fresh names, then restores the old value over the default first name. An
        /// existing Choice property returns early, so its names are not refreshed.
        /// </summary>
        private static void UpdateInterfaceProperty(ISimAction action, ISimComponent robotComponent)
        {
            var interfaceProperty = action.Properties.FirstOrDefault(p => p.Name == "Interface");
            if (interfaceProperty == null ||
                interfaceProperty.ConstraintType == PropertyConstraintType.Choice)
            {
                return;
            }

            var value = interfaceProperty.Value;
            action.DeleteProperty(interfaceProperty);

            CreateInterfaceProperty(action, robotComponent);
            action.Properties.First(p => p.Name == "Interface").Value = value;
        }

        private static void CreateNodeListProperty(ISimAction action, ISimComponent robotComponent)
        {
            // Choice list of nodes whose geometry is swept, seeded with the component's root node.
            var nodeListProp = action.CreateProperty(typeof(List<ISimNode>), PropertyConstraintType.Choice);
            nodeListProp.Name = "SweptGeometry";
            nodeListProp.IsVisible = true;
            ((IListProperty)nodeListProp).List.Add(robotComponent.RootNode);
        }

        /// <summary>
        /// Offers three sweep methods; the value starts at the Value of the first entry,
        /// HullFromHulls.
        /// </summary>
        private static void CreateSweptVolumeMethodProperty(ISimAction action)
        {
            var methodProp = action.CreateProperty(typeof(string), PropertyConstraintType.Choice);
            methodProp.Name = "SweptMethod";
            var allowedValues = methodProp.AllowedValues;
            allowedValues.Add(new PropertyAllowedValue("HullFromHulls", "HullFromHulls", "SweptVolumeHullFromHulls"));
            allowedValues.Add(new PropertyAllowedValue("HullFromSilhouettes", "HullFromSilhouettes", "SweptVolumeHullFromSilhouettes"));
            allowedValues.Add(new PropertyAllowedValue("Lofting", "Lofting", "SweptVolumeLofting"));
            methodProp.Value = allowedValues.First().Value;
        }

        private static void CreateTargetNodeProperty(ISimAction action)
        {
            var targetProp = action.CreateProperty(typeof(ISimNode), PropertyConstraintType.None);
            targetProp.Name = "TargetNode";
        }

        /// <summary>
        /// Choice of how swept geometry is attached, starting at the last entry, NewComponent. Each
        /// later change re-runs UpdateAttachToDependentProperties. The handler is subscribed after
        /// the default value is set, so that default does not trigger it.
        /// </summary>
        private static void CreateAttachToProperty(ISimAction action)
        {
            var attachToProperty = action.CreateProperty(typeof(string), PropertyConstraintType.Choice);
            attachToProperty.Name = "AttachTo";
            var allowedValues = attachToProperty.AllowedValues;
            allowedValues.Add(new PropertyAllowedValue("Node", "Node", "Node"));
            allowedValues.Add(new PropertyAllowedValue("Closest", "Closest", "Closest"));
            allowedValues.Add(new PropertyAllowedValue("NewComponent", "New component", "SweptVolumeNewComponent"));
            attachToProperty.Value = allowedValues.Last().Value;

            attachToProperty.PropertyChanged += (sender, e) =>
            {
                UpdateAttachToDependentProperties(attachToProperty, action);
            };
        }

        /// <summary>
        /// Subscribes the same visibility handler to the AttachTo property of a found action.
        /// Nothing happens if the action has no such property.
        /// </summary>
        private static void UpdateAttachToProperty(ISimAction action)
        {
            var attachToProperty = action.Properties.FirstOrDefault(p => p.Name == "AttachTo");
            if (attachToProperty != null)
            {
                attachToProperty.PropertyChanged += (sender, e) =>
                {
                    UpdateAttachToDependentProperties(attachToProperty, action);
                };
            }
        }

        /// <summary>
        /// Requires TargetNode, UsingTool and DetectionVolumeSize to all exist; otherwise it
        /// returns without changes. It first hides all three, then shows TargetNode for Node, or
        /// UsingTool and DetectionVolumeSize for Closest. Any other value, such as NewComponent,
        /// leaves all three hidden. The string comparison is exact and case-sensitive.
        /// </summary>
        private static void UpdateAttachToDependentProperties(IProperty attachToProperty, ISimAction action)
        {
            var targetProperty = action.Properties.FirstOrDefault(p => p.Name == "TargetNode");
            var usingToolProperty = action.Properties.FirstOrDefault(p => p.Name == "UsingTool");
            var detThresholdProperty = action.Properties.FirstOrDefault(p => p.Name == "DetectionVolumeSize");

            if (targetProperty == null || usingToolProperty == null || detThresholdProperty == null)
            {
                return;
            }

            targetProperty.IsVisible = false;
            usingToolProperty.IsVisible = false;
            detThresholdProperty.IsVisible = false;

            if ((string)attachToProperty.Value == "Node")
            {
                targetProperty.IsVisible = true;
            }
            else if ((string)attachToProperty.Value == "Closest")
            {
                usingToolProperty.IsVisible = true;
                detThresholdProperty.IsVisible = true;
            }
        }

        /// <summary>
        /// Walks from the statement through its routine and program to the executor. The signal map
        /// is the executor's digital outputs. The container is the first ActionContainer behavior
        /// named Actions on the executor node's component, or null when there is none.
        /// </summary>
        private static void GetActions(IStatement statement, out IActionContainer actionContainer, out ISignalMap signalMap)
        {
            var executor = statement.Routine.Program.Executor;
            var node = executor.Node;

            var component = node.Component;

            signalMap = executor.DigitalOutputSignals;
            actionContainer = component.Behaviors.FirstOrDefault(b => b.Type == BehaviorType.ActionContainer &&
                                                              b.Name == "Actions") as IActionContainer;
        }

        /// <summary>
        /// Looks up localized text keyed by SimActionWrapper, the property name and Description. A
        /// null or empty result falls back to the raw property name.
        /// </summary>
        private string GetDescription(IProperty property)
        {
            var description = Localization.GetText("SimActionWrapper", property.Name, "Description");
            return string.IsNullOrEmpty(description) ? property.Name : description;
        }

        /// <summary>
        /// Same lookup with the Name key, with the same fallback to the raw property name.
        /// </summary>
        private string GetDisplayName(IProperty property)
        {
            var displayName = Localization.GetText("SimActionWrapper", property.Name, "Name");
            return string.IsNullOrEmpty(displayName) ? property.Name : displayName;
        }

        /// <summary>
        /// Both old actions are removed before either new one is created. For None, both new
        /// references are null. For Unsupported, CreateActionProperties throws after CreateAction
        /// has already made the true action.
        /// </summary>
        private void UpdateActions(ActionConfigurationPairType newActionType)
        {
            RemoveOldAction(TrueAction);
            RemoveOldAction(FalseAction);

            TrueAction = CreateNewAction(GetTrueActionTypeForPair(newActionType), true);
            FalseAction = CreateNewAction(GetFalseActionTypeForPair(newActionType), false);
        }

        /// <summary>
        /// A null action does nothing. TargetNode is deleted before the action leaves the
        /// container. The action is then invalidated, and FindActionForKrcIndex, which filters on
        /// IsValid, no longer returns it.
        /// </summary>
        private void RemoveOldAction(ISimAction action)
        {
            if (action == null)
            {
                return;
            }

            var targetProperty = action.Properties.FirstOrDefault(p => p.Name == "TargetNode");
            if (targetProperty != null)
            {
                action.DeleteProperty(targetProperty);
            }

            ActionContainer.RemoveAction(action);
            action.Invalidate();
        }

        /// <summary>
        /// None returns null without touching the container, which is how the None kind leaves the
        /// port without actions. Other types get the shared Port and Value properties first, then
        /// their type-specific ones.
        /// </summary>
        private ISimAction CreateNewAction(ActionConfigurationType newActionType, bool onBool)
        {
            if (newActionType == ActionConfigurationType.None)
            {
                return null;
            }

            var newAction = CreateAction(newActionType, onBool);
            CreateActionProperties(newActionType, newAction);
            return newAction;
        }

        /// <summary>
        /// The name is the enum member name that GetActionTypeForAction matches later. Port is
        /// OutputIndex shifted by the map's start: output 3 gives 3 with StartIndex 1, and 2 with
        /// StartIndex 0. Value holds onBool, which is true for the true action. Both are hidden.
        /// </summary>
        private ISimAction CreateAction(ActionConfigurationType newActionType, bool onBool)
        {
            var simAction = ActionContainer.CreateAction();
            simAction.Name = newActionType.ToString();

            var krcProperty = simAction.CreateProperty(typeof(int), PropertyConstraintType.None);
            krcProperty.Name = "Port";
            krcProperty.IsVisible = false;
            krcProperty.Value = OutputIndex - 1 + OutputSignalMap.StartIndex;

            var valueProperty = simAction.CreateProperty(typeof(bool), PropertyConstraintType.None);
            valueProperty.Name = "Value";
            valueProperty.IsVisible = false;
            valueProperty.Value = onBool;

            return simAction;
        }

        /// <summary>
        /// Adds the editable properties each type needs. Grasp and MountTool get a detection size
        /// of 100 and SweptVolumeOn gets 50. Only the two trace types include controller bases in
        /// their tool list. Unknown and None reach the default branch and throw
        /// InvalidOperationException, although CreateNewAction filters out None first.
        /// </summary>
        private void CreateActionProperties(ActionConfigurationType newActionType, ISimAction newAction)
        {
            switch (newActionType)
            {
                case ActionConfigurationType.Grasp:
                    CreateUsingToolProperty(newAction, Controller, false);
                    CreateDetectionVolumeSizeProperty(newAction, 100);
                    break;
                case ActionConfigurationType.Release:
                    CreateGravityDirectionProperty(newAction);
                    break;
                case ActionConfigurationType.MountTool:
                    CreateUsingToolProperty(newAction, Controller, false);
                    CreateDetectionVolumeSizeProperty(newAction, 100);
                    CreateInterfaceProperty(newAction, Component);
                    break;
                case ActionConfigurationType.UnmountTool:
                    CreateGravityDirectionProperty(newAction);
                    CreateInterfaceProperty(newAction, Component);
                    break;
                case ActionConfigurationType.TraceOn:
                    CreateAttachedProperty(newAction);
                    CreateColorAndMaterialProperty(newAction, Application);
                    CreateUsingToolProperty(newAction, Controller, true);
                    break;
                case ActionConfigurationType.TraceOff:
                    CreateUsingToolProperty(newAction, Controller, true);
                    break;
                case ActionConfigurationType.SweptVolumeOn:
                    // AttachTo is added before TargetNode, UsingTool and DetectionVolumeSize. Its
                    // handler looks them up only when it runs on a later change, by which time all
                    // three exist.
                    CreateSweptVolumeMethodProperty(newAction);
                    CreateNodeListProperty(newAction, Component);
                    CreateColorAndMaterialProperty(newAction, Application);
                    CreateAttachToProperty(newAction);
                    CreateTargetNodeProperty(newAction);
                    CreateUsingToolProperty(newAction, Controller, false);
                    CreateDetectionVolumeSizeProperty(newAction, 50);
                    break;
                case ActionConfigurationType.SweptVolumeOff:
                    CreateStoreGeometryProperty(newAction);
                    break;
                default:
                    throw new InvalidOperationException(string.Format("Unsupported action type {0}.", newActionType));
            }
        }

        /// <summary>
        /// The port is normalized the same way as in CreateAction, so output 3 with StartIndex 0
        /// looks for Port 2. Returns the first valid action whose int Port matches and whose bool
        /// Value equals value. The type checks guard the casts, so a Port or Value of another type
        /// is skipped. Returns null when nothing matches.
        /// </summary>
        private ISimAction FindActionForKrcIndex(int krcIndex, bool value)
        {
            var normalizedKrcIndex = krcIndex - 1 + OutputSignalMap.StartIndex;

            foreach (var action in ActionContainer.Actions.Where(a => a.IsValid))
            {
                var portProperty = action.GetProperty("Port");
                if (portProperty != null && portProperty.PropertyType == typeof(int))
                {
                    // Check for same index
                    if ((int)portProperty.Value == normalizedKrcIndex)
                    {
                        var valueProperty = action.GetProperty("Value");
                        // Check for same value
                        if (valueProperty != null && valueProperty.PropertyType == typeof(bool) && (bool)valueProperty.Value == value)
                        {
                            return action;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Updates an action found at construction. It refreshes tool and interface choices against
        /// the current controller and component, and adds Material from Color where needed. It also
        /// resubscribes the AttachTo handler and keeps Attached, Value and Port hidden. A null
        /// action is ignored.
        /// </summary>
        private void EnsureProperties(ISimAction action)
        {
            if (action == null)
            {
                return;
            }

            UpdateUsingToolProperty(action, Controller, ActionType == ActionConfigurationPairType.TraceOnOff);
            UpdateInterfaceProperty(action, Component);
            UpdateColorAndMaterialProperty(action, Application);
            UpdateAttachedProperty(action);
            UpdateAttachToProperty(action);

            var valueProperty = action.Properties.FirstOrDefault(p => p.Name == "Value");
            if (valueProperty != null)
            {
                valueProperty.IsVisible = false;
            }

            var krcProperty = action.Properties.FirstOrDefault(p => p.Name == "Port");
            if (krcProperty != null)
            {
                krcProperty.IsVisible = false;
            }
        }
    }
}
