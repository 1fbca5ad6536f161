/*
 * Implements a diagram editor's view model. It keeps one ordered observable collection of drawable
 * items (data entities, joints and a rubber-band selection rectangle) and turns keyboard and mouse
 * events into selection, rubber-band selection, group dragging and creating joints between
 * entities. Canvas, entity and arrow event handlers dispatch first by mouse button and then by
 * ActiveCommand, which is DefineRelation while LeftCtrl is held and Select once it is released. A
 * gesture spans several calls and shares state among them: a mouse-down sets up selection or
 * DraggedJoint, moves advance the drag through oldMousePosition, and mouse-up commits or discards
 * it. Committed positions are stored in EntityScreenLocsCache, keyed by each entity's Data object,
 * and DoLayout reapplies them and clamps entities to the canvas.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using BelneVel.WorkVisualCommonUI.Common.ViewModel;
using BelneVel.WorkVisualCommonUI.DiagramControl.ViewModel.Entities;

namespace BelneVel.WorkVisualCommonUI.DiagramControl.ViewModel
{
    /// <summary>
    /// Hooks such as OnEntitySelected, OnEntitiesDeselected, the right-button handlers and the
    /// joint attach/detach callbacks have empty bodies here. The non-empty virtual handlers
    /// (left-button, key and move handlers) hold the selection and drag logic, so an override that
    /// skips the base call loses that behaviour.
    /// </summary>
    public class DiagramViewModelBaseClass : ViewModelBase
    {
        /// <summary>
        /// Raised by AttachJointToEntities after a joint has been accepted and added, before the
        /// diagram is laid out again.
        /// </summary>
        public event JointEventHandler JointAttached;
        /// <summary>
        /// Raised by SelectJoint, and only when the joint has both a start and an end entity.
        /// </summary>
        public event JointEventHandler JointSelected;
        /// <summary>
        /// Raised by DeselectJoint for any non-null joint, which includes every joint passed to
        /// RemoveJoint.
        /// </summary>
        public event JointEventHandler JointDeSelected;

        /// <summary>
        /// Joints.Count is used as an insertion and move index into entities, so every joint placed
        /// in entities must also be counted here. The joint being dragged is held in both
        /// collections while the drag lasts.
        /// </summary>
        protected readonly List<JointModel> Joints = new List<JointModel>();
        /// <summary>
        /// Nodes added through AddEntityAt. Layout, hit testing, auto layout and rubber-band
        /// selection all iterate this list in insertion order.
        /// </summary>
        protected readonly List<DataEntityModel> DataEntities = new List<DataEntityModel>();

        /// <summary>
        /// Holds everything the diagram shows. AttachJointToEntities and BringEntityToForeground
        /// move joints to index Joints.Count - 1, and BringEntityToForeground moves a data entity
        /// to the last index, so order in this collection is managed rather than plain append
        /// order.
        /// </summary>
        private readonly ObservableCollection<EntityModel> entities = new ObservableCollection<EntityModel>();

        /// <summary>
        /// Keyed by the entity's Data object, not by the entity model. An entity whose Data is null
        /// is never cached, and two entities sharing one Data object share one cached position.
        /// </summary>
        protected readonly Dictionary<object, Point> EntityScreenLocsCache = new Dictionary<object, Point>();
        /// <summary>
        /// Holds every entity passed to SelectEntity, whether its state is Preselected or Selected.
        /// DeselectEntity is the only place that removes items.
        /// </summary>
        private readonly List<EntityModel> selectedDataEntities = new List<EntityModel>();

        /// <summary>
        /// AddEntityAt applies this only to entities whose DescriptionSpacing is still 0.
        /// </summary>
        private int defaultDescriptionSpacing = 5;
        private double defaultDescriptionSizeFactor = 1d;
        private CursorType cursor = CursorType.Arrow;

        private JointModel selectedJoint;
        private int jointThickness = 2;

        /// <summary>
        /// The switches in OnMouseMove and in the left-button data entity handlers accept only
        /// Select and DefineRelation and throw ArgumentOutOfRangeException for any other value.
        /// </summary>
        private DiagramCommandsEnum activeCommand;
        /// <summary>
        /// While true, OnLeftMouseUpOnArrow does not select the clicked joint.
        /// OnLeftMouseButtonUpOnCanvas resets it to false.
        /// </summary>
        private bool mouseEventHandled;

        /// <summary>
        /// Both stay 0 until OnSizeChanged runs. With a 0 by 0 canvas, UpdateModelPosition clamps
        /// every entity it updates to (0,0).
        /// </summary>
        private double canvasHeight;
        private double canvasWidth;

        private double autolayoutRadius = 100d;
        private Point autolayoutCenter = new Point(300, 300);
        /// <summary>
        /// The pointer position at the previous drag step. (0,0) means "not started", so the first
        /// move of a drag seeds it and produces a zero delta. Every mouse-up resets it to (0,0).
        /// </summary>
        private Point oldMousePosition;
        /// <summary>
        /// Non-null while a rubber-band selection is in progress. It is removed from entities on
        /// left-button up on the canvas or on an entity, and on left-button down on an entity.
        /// </summary>
        private SelectionRectangleModel selectionRectangle;
        /// <summary>
        /// Latches to true once a group drag has moved by a non-zero vector. This lets
        /// OnLeftMouseUpOnDataEntity tell a plain click on a group member from the end of a group
        /// drag. It is cleared on every left-button up.
        /// </summary>
        private bool draggingDataEntites;

        private double mouseX;
        private double mouseY;
        /// <summary>
        /// Set on every mouse move from FindEntityAt. hoverOverJoint is set and cleared by
        /// OnMouseEnterJoint and OnMouseLeaveJoint.
        /// </summary>
        private EntityModel hoverOverEntity;
        private JointModel hoverOverJoint;

        public DiagramViewModelBaseClass(IViewModel parent)
            : base(parent)
        {
        }

        public DiagramViewModelBaseClass()
            : base(null)
        {
        }

        public ObservableCollection<EntityModel> Entities
        {
            get { return entities; }
        }

        public CursorType Cursor
        {
            get { return cursor; }
            set
            {
                cursor = value;
                FirePropertyChanged("Cursor");
            }
        }

        public double AutolayoutRadius
        {
            get { return autolayoutRadius; }
            set { autolayoutRadius = value; }
        }

        public Point AutolayoutCenter
        {
            get { return autolayoutCenter; }
            set { autolayoutCenter = value; }
        }

        /// <summary>
        /// The setter pushes the new thickness to every joint already in Joints. Joints created
        /// later read jointThickness when they are constructed.
        /// </summary>
        public int JointThickness
        {
            get { return jointThickness; }
            set
            {
                jointThickness = value;
                foreach (JointModel j in Joints)
                {
                    j.Thickness = this.jointThickness;
                }
            }
        }

        public DiagramCommandsEnum ActiveCommand
        {
            get { return activeCommand; }
            set { activeCommand = value; }
        }

        public int DefaultDescriptionSpacing
        {
            get { return this.defaultDescriptionSpacing; }
            set { this.defaultDescriptionSpacing = value; }
        }

        public double DefaultDescriptionSizeFactor
        {
            get { return this.defaultDescriptionSizeFactor; }
            set { this.defaultDescriptionSizeFactor = value; }
        }

        public List<EntityModel> SelectedDataEntities
        {
            get { return selectedDataEntities; }
        }

        public double MouseX
        {
            get { return mouseX; }
            set
            {
                mouseX = value;
                FirePropertyChanged("MouseX");
            }
        }

        public double MouseY
        {
            get { return mouseY; }
            set
            {
                mouseY = value;
                FirePropertyChanged("MouseY");
            }
        }

        /// <summary>
        /// The protected setter only stores the field. Unlike SelectJoint and DeselectJoint, it
        /// changes no entity states and raises no events.
        /// </summary>
        public JointModel SelectedJoint
        {
            get { return selectedJoint; }
            protected set { selectedJoint = value; }
        }

        /// <summary>
        /// Non-null from a left-button down on an entity in DefineRelation mode until the next
        /// mouse-up. The joint is created with IsHitTestVisible false, and AttachJointToEntities
        /// sets it to true once the joint is accepted.
        /// </summary>
        public JointModel DraggedJoint { get; private set; }

        protected EntityModel HoverOverEntity
        {
            get { return hoverOverEntity; }
        }

        protected JointModel HoverOverJoint
        {
            get { return hoverOverJoint; }
        }

        /// <summary>
        /// Events already marked Handled are ignored. Delete removes the selected joint and then
        /// relayouts. Releasing LeftCtrl switches back to Select, which ends relation mode.
        /// RightCtrl is not handled.
        /// </summary>
        public virtual void OnKeyUp(KeyEventArgs args)
        {
            if (args.Handled)
            {
                return;
            }

            if (args.Key == Key.Delete)
            {
                if (SelectedJoint != null)
                {
                    RemoveJoint(SelectedJoint);
                    DoLayout();
                }
            }
            else if (args.Key == Key.LeftCtrl)
            {
                activeCommand = DiagramCommandsEnum.Select;
            }
        }

        /// <summary>
        /// Holding LeftCtrl switches to DefineRelation. Auto-repeated key-downs only set the same
        /// value again.
        /// </summary>
        public virtual void OnKeyDown(KeyEventArgs args)
        {
            if (args.Handled)
            {
                return;
            }

            if (args.Key == Key.LeftCtrl)
            {
                activeCommand = DiagramCommandsEnum.DefineRelation;
            }
        }

        /// <summary>
        /// Middle and extended buttons are ignored. Any other button value throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public virtual void OnCanvasMouseDown(Point pt, MouseButtonEventArgs mouseButtonEventArgs)
        {
            switch (mouseButtonEventArgs.ChangedButton)
            {
                case MouseButton.Left:
                    OnLeftMouseButtonDownOnCanvas(pt, mouseButtonEventArgs);
                    break;
                case MouseButton.Right:
                    OnRightMouseButtonDownOnCanvas(pt, mouseButtonEventArgs);
                    break;
                case MouseButton.Middle:
                case MouseButton.XButton1:
                case MouseButton.XButton2:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// For every button, a joint still being dragged is discarded and the cursor reset. Once
        /// OnLeftMouseUpOnDataEntity has attached the joint and cleared DraggedJoint,
        /// RemoveDraggedJoint does nothing here.
        /// </summary>
        public virtual void OnCanvasMouseUp(Point pt, MouseButtonEventArgs mouseButtonEventArgs)
        {
            oldMousePosition = new Point();
            switch (mouseButtonEventArgs.ChangedButton)
            {
                case MouseButton.Left:
                    OnLeftMouseButtonUpOnCanvas(pt, mouseButtonEventArgs);
                    RemoveDraggedJoint();
                    this.Cursor = CursorType.Arrow;
                    break;
                case MouseButton.Right:
                    OnRightMouseButtonUpOnCanvas(pt, mouseButtonEventArgs);
                    RemoveDraggedJoint();
                    this.Cursor = CursorType.Arrow;
                    break;
                case MouseButton.Middle:
                case MouseButton.XButton1:
                case MouseButton.XButton2:
                    RemoveDraggedJoint();
                    this.Cursor = CursorType.Arrow;
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// MouseX and MouseY raise property change on every move. In Select mode with the left
        /// button held, a non-empty selection with no rubber band in progress is dragged; otherwise
        /// the rubber band is started or extended. Once a rubber band exists it keeps extending
        /// even though it selects entities as it grows, because selectionRectangle is non-null. In
        /// DefineRelation mode, DragJoint runs whether or not a button is held.
        /// </summary>
        public virtual void OnMouseMove(Point point, MouseEventArgs mouseEventArgs)
        {
            MouseX = point.X;
            MouseY = point.Y;

            hoverOverEntity = FindEntityAt(point);

            switch (activeCommand)
            {
               case DiagramCommandsEnum.Select:
                    if (mouseEventArgs.LeftButton == MouseButtonState.Pressed)
                    {
                        if (SelectedDataEntities.Count > 0 && selectionRectangle == null)
                        {
                            DragSelectedDataEntites(point);
                        }
                        else
                        {
                            SetSelectionRect(point);
                        }
                    }
                    break;
                case DiagramCommandsEnum.DefineRelation:
                    // this is a connection action if we are not in the select mode;
                    DragJoint(point);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// A dataContext that is not a DataEntityModel is ignored.
        /// </summary>
        public virtual void OnDataEntityMouseDown(object dataContext, MouseButtonEventArgs mouseButtonEventArgs)
        {
            DataEntityModel dataEntity = dataContext as DataEntityModel;
            if (dataEntity != null)
            {
                switch (mouseButtonEventArgs.ChangedButton)
                {
                    case MouseButton.Left:
                        OnLeftMouseDownOnDataEntity(dataEntity, mouseButtonEventArgs);
                        break;
                    case MouseButton.Right:
                        OnRightMouseDownOnDataEntity(dataEntity, mouseButtonEventArgs);
                        break;
                    case MouseButton.Middle:
                    case MouseButton.XButton1:
                    case MouseButton.XButton2:
                        break;

                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// oldMousePosition is reset only for a DataEntityModel context, while the cursor is reset
        /// to Arrow for any context.
        /// </summary>
        public virtual void OnDataEntityMouseUp(object dataContext, MouseButtonEventArgs mouseButtonEventArgs)
        {
            DataEntityModel dataEntity = dataContext as DataEntityModel;
            if (dataEntity != null)
            {
                oldMousePosition = new Point();
                switch (mouseButtonEventArgs.ChangedButton)
                {
                    case MouseButton.Left:
                        OnLeftMouseUpOnDataEntity(dataEntity, mouseButtonEventArgs);
                        break;
                    case MouseButton.Right:
                        OnRightMouseUpOnDataEntity(dataEntity, mouseButtonEventArgs);
                        break;
                    case MouseButton.Middle:
                    case MouseButton.XButton1:
                    case MouseButton.XButton2:
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            this.Cursor = CursorType.Arrow;
        }

        /// <summary>
        /// Only joints held in Joints react. A joint is highlighted only while no joint is selected
        /// and its own state is not Preselected, Selected or Dragging, so hovering never overrides
        /// those states. hoverOverJoint is still updated when the highlight is skipped.
        /// </summary>
        public void OnMouseEnterJoint(object context)
        {
            JointModel joint = context as JointModel;
            if (joint != null && Joints.Contains(joint))
            {
                if (SelectedJoint == null && joint.State != EntityStates.Preselected
                    && joint.State != EntityStates.Selected && joint.State != EntityStates.Dragging)
                {
                    joint.State = EntityStates.Highlighted;
                    BringEntityToForeground(joint);
                }
                hoverOverJoint = joint;
            }
        }

        /// <summary>
        /// Only the Highlighted state is reset, so a selected or dragged joint keeps its state when
        /// the pointer leaves it.
        /// </summary>
        public void OnMouseLeaveJoint(object context)
        {
            JointModel joint = context as JointModel;
            if (joint != null && Joints.Contains(joint))
            {
                if (joint.State == EntityStates.Highlighted)
                {
                    joint.ResetEntityState();
                }
                hoverOverJoint = null;
            }
        }

        public virtual void OnLeftMouseDownOnArrow(object dataContext, MouseButtonEventArgs mouseButtonEventArgs)
        {
        }

        /// <summary>
        /// In Select mode, releasing the left button over a joint selects it. In every mode, a
        /// joint still being dragged is discarded, so releasing over an arrow while defining a
        /// relation drops the new joint.
        /// </summary>
        public virtual void OnLeftMouseUpOnArrow(object dataContext, MouseButtonEventArgs mouseButtonEventArgs)
        {
            if (!mouseEventHandled && activeCommand == DiagramCommandsEnum.Select)
            {
                JointModel joint = dataContext as JointModel;
                if (joint != null)
                {
                    SelectJoint(joint);
                }
            }
            RemoveDraggedJoint();
        }

        public virtual void OnRightMouseDownOnArrow(object dataContext, MouseButtonEventArgs mouseButtonEventArgs)
        {
        }

        public virtual void OnRightMouseUpOnArrow(object dataContext, MouseButtonEventArgs mouseButtonEventArgs)
        {
        }

        /// <summary>
        /// Arguments come in the order height, width. Every entity is flagged NeedUpdate so that
        /// DoLayout re-clamps all data entities and joints to the new bounds. DoLayout only
        /// iterates DataEntities and Joints, so other entities such as the selection rectangle only
        /// get the flag.
        /// </summary>
        public void OnSizeChanged(double height, double width)
        {
            this.canvasHeight = height;
            this.canvasWidth = width;

            foreach (EntityModel model in entities)
            {
                model.NeedUpdate = true;
            }
            DoLayout();
        }

        /// <summary>
        /// Passes a copy because DeselectEntity removes items from SelectedDataEntities.
        /// Enumerating the live list while it changes would throw InvalidOperationException.
        /// </summary>
        protected void DeselectEntities()
        {
            DeselectEntities(new List<EntityModel>(SelectedDataEntities));
        }

        /// <summary>
        /// The entity is added at most once, so calling this again only changes its state, moves it
        /// forward again and calls OnEntitySelected again.
        /// </summary>
        protected void SelectEntity(EntityModel model, EntityStates state)
        {
            if (!SelectedDataEntities.Contains(model))
            {
                SelectedDataEntities.Add(model);
            }
            model.State = state;
            BringEntityToForeground(model);
            OnEntitySelected(model, state);
        }

        protected virtual void OnEntitySelected(EntityModel model, EntityStates state)
        {
        }

        protected virtual void OnEntitiesDeselected(List<EntityModel> models, DataEntityModel modelToBeExcluded)
        {
        }

        protected void SelectEntity(EntityModel model)
        {
            SelectEntity(model, EntityStates.Selected);
        }

        /// <summary>
        /// A null joint is ignored. The selection is cleared only if this joint is the selected
        /// one, but the state reset, the reset of both ends to Nothing and the JointDeSelected
        /// event happen for any joint. The ends are set to Nothing whatever their earlier state.
        /// </summary>
        protected void DeselectJoint(JointModel joint)
        {
            if (joint == null)
            {
                return;
            }
            if (joint == SelectedJoint)
            {
                selectedJoint = null;
            }
            joint.ResetEntityState();
            if (joint.StartEntity != null)
            {
                joint.StartEntity.State = EntityStates.Nothing;
            }
            if (joint.EndEntity != null)
            {
                joint.EndEntity.State = EntityStates.Nothing;
            }

            if (JointDeSelected != null)
            {
                JointDeSelected(joint);
            }
        }

        /// <summary>
        /// The previous joint is deselected first, which raises JointDeSelected for it.
        /// selectedJoint is set even when an end is missing, but states, foreground order and
        /// JointSelected are applied only when both ends are set. joint must not be null, because
        /// its ends are read.
        /// </summary>
        protected void SelectJoint(JointModel joint)
        {
            DeselectJoint(selectedJoint);
            selectedJoint = joint;
            if (joint.StartEntity != null && joint.EndEntity != null)
            {
                joint.State = EntityStates.Selected;
                joint.StartEntity.State = EntityStates.Preselected;
                joint.EndEntity.State = EntityStates.Preselected;

                BringEntityToForeground(joint);

                if (JointSelected != null)
                {
                    JointSelected(joint);
                }
            }
        }

        /// <summary>
        /// Any selected joint and any leftover rubber band are cleared first. Example in Select
        /// mode: with A and B selected, pressing on B keeps both so that the next move drags the
        /// group, while pressing on C deselects A and B and preselects C.
        /// </summary>
        protected virtual void OnLeftMouseDownOnDataEntity(DataEntityModel dataEntity,
                                                           MouseButtonEventArgs
                                                               mouseButtonEventArgs)
        {
            DeselectJoint(SelectedJoint);
            if (selectionRectangle != null)
            {
                if (entities.Contains(selectionRectangle))
                {
                    entities.Remove(selectionRectangle);    
                }
                
                selectionRectangle = null;
            }

            if (dataEntity != null)
            {
                switch (activeCommand)
                {
                    case DiagramCommandsEnum.Select:
                        //if there were other entities previously selected
                        // and one of them are among the entities and this is a first click
                        // we should not reset the selections;
                        if (!(SelectedDataEntities.Count > 1 && SelectedDataEntities.Contains(dataEntity)))
                        {
                            DeselectEntities();
                            SelectEntity(dataEntity, EntityStates.Preselected);
                        }
                        break;
                    case DiagramCommandsEnum.DefineRelation:
                        // A joint is started only from an entity that allows it and whose state is
                        // Nothing, so a selected or preselected entity cannot start one. The new
                        // joint begins as a zero-length line at the entity's Position. It is
                        // appended to the end of entities and to Joints; AttachJointToEntities
                        // later moves it to the joint slot.
                        if (dataEntity.CanStartJoint() && dataEntity.State == EntityStates.Nothing)
                        {
                            DraggedJoint = new JointModel(this)
                                               {
                                                   StartEntity = dataEntity,
                                                   Position = dataEntity.Position,
                                                   EndPoint = dataEntity.Position,
                                                   Thickness = jointThickness,
                                                   State =  EntityStates.Dragging,
                                                   DescriptionSpacing = 10,
                                                   IsHitTestVisible = false,
                                               };
                            entities.Add(DraggedJoint);
                            this.Joints.Add(DraggedJoint);
                        }
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// Select mode traces: releasing on a member of a multi-selection without having moved
        /// collapses the selection to that entity as Selected, while after a drag every member
        /// returns to Preselected and its new position is cached. Releasing on the only selected
        /// entity turns it from Preselected to Selected and caches its position. Releasing on an
        /// unselected entity makes it the only selection. After a rubber band, the captured
        /// entities stay Preselected and are cached.
        /// </summary>
        protected virtual void OnLeftMouseUpOnDataEntity(DataEntityModel dataEntity,
                                                         MouseButtonEventArgs mouseButtonEventArgs)
        {
            switch (activeCommand)
            {
                case DiagramCommandsEnum.Select:
                    if (dataEntity != null && selectionRectangle == null)
                    {
                        //either one entity selected and we want to move it together with all the other selected entities
                        //we went here to prevent deselecting an entity when the user pressed the button on it in order
                        // to start a drag!
                        if ((SelectedDataEntities.Count > 1 && SelectedDataEntities.Contains(dataEntity)))
                        {
                            if (!draggingDataEntites)
                            {
                                DeselectEntities();
                                SelectEntity(dataEntity);   
                            }

                            else
                            {
                                foreach (EntityModel entity in SelectedDataEntities)
                                {
                                    SelectEntity(entity, EntityStates.Preselected);
                                    AddPositionToCache(entity);
                                }
                            }
                        }
                        
                        else
                        {
                            //if the data entity is already selected then it was part of the group selection
                            //so this click is sort of de-selection of all of them except the selected
                            //one!                        
                            if (SelectedDataEntities.Contains(dataEntity))
                            {
                                // The excluding overload deselects every entity in the copy,
                                // including dataEntity, and then re-adds dataEntity to the list.
                                // The SelectEntity call below then sets dataEntity's state back to
                                // Selected.
                                DeselectEntities(new List<EntityModel>(SelectedDataEntities), dataEntity);
                            }
                            else
                            {
                                DeselectEntities(new List<EntityModel>(SelectedDataEntities));
                            }

                            
                            SelectEntity(dataEntity);
                            AddPositionToCache(dataEntity);
                        }
                        
                    }
                    else if (SelectedDataEntities.Count > 0)
                    {
                        foreach (EntityModel entity in SelectedDataEntities)
                        {
                            SelectEntity(entity, EntityStates.Preselected);
                            AddPositionToCache(entity);
                        }
                    }
                    else
                    {
                        // SelectedDataEntities is empty on this branch, so the effect is only the
                        // OnEntitiesDeselected hook.
                        DeselectEntities(new List<EntityModel>(SelectedDataEntities));
                    }

                    if (selectionRectangle != null)
                    {
                        if (entities.Contains(selectionRectangle))
                        {
                            entities.Remove(selectionRectangle);
                        }
                        selectionRectangle = null;
                    }                    

                    DraggedJoint = null;
                    break;

                case DiagramCommandsEnum.DefineRelation:
                    // The dragged joint gets its end entity before AttachJointToEntities runs,
                    // because the acceptance test and attachment use both ends. Releasing away
                    // from any entity drops the joint.
                    if (dataEntity != null && DraggedJoint != null)
                    {
                        DraggedJoint.ResetEntityState();
                        DraggedJoint.EndEntity = dataEntity;
                        // A null result means the joint was not accepted. Its DetachFromEntities
                        // and RemoveJoint run in that case, while an attached joint stays as it
                        // is.
                        if (AttachJointToEntities(DraggedJoint) == null)
                        {
                            DraggedJoint.DetachFromEntities();
                            RemoveJoint(DraggedJoint);
                        }
                    }

                    else if (DraggedJoint != null)
                    {
                        DraggedJoint.DetachFromEntities();
                        RemoveJoint(DraggedJoint);
                    }
                    DraggedJoint = null;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            draggingDataEntites = false;
            this.Cursor = CursorType.Arrow;
        }

        protected virtual void OnRightMouseDownOnDataEntity(DataEntityModel dataEntity,
                                                            MouseButtonEventArgs mouseButtonEventArgs)
        {
        }

        protected virtual void OnRightMouseUpOnDataEntity(DataEntityModel dataEntity,
                                                          MouseButtonEventArgs mouseButtonEventArgs)
        {
        }

        /// <summary>
        /// A left press on empty canvas clears all entity and joint selection. The selection is
        /// then empty, so OnMouseMove starts a rubber band instead of dragging.
        /// </summary>
        protected virtual void OnLeftMouseButtonDownOnCanvas(Point pt, MouseButtonEventArgs mouseButtonEventArgs)
        {
            DeselectEntities(new List<EntityModel>(SelectedDataEntities));
            DeselectJoint(SelectedJoint);
        }

        /// <summary>
        /// Ends any rubber band and clears the drag and handled flags. The selection the rubber
        /// band made is kept.
        /// </summary>
        protected virtual void OnLeftMouseButtonUpOnCanvas(Point pt, MouseButtonEventArgs mouseButtonEventArgs)
        {
            if (selectionRectangle != null)
            {
                if (entities.Contains(selectionRectangle))
                {
                    entities.Remove(selectionRectangle);
                }
                selectionRectangle = null;
            }
            draggingDataEntites = false;
            mouseEventHandled = false;
        }

        protected virtual void OnRightMouseButtonDownOnCanvas(Point pt, MouseButtonEventArgs mouseButtonEventArgs)
        {
        }

        protected virtual void OnRightMouseButtonUpOnCanvas(Point pt, MouseButtonEventArgs mouseButtonEventArgs)
        {
        }

        /// <summary>
        /// Each attached joint is detached and removed from both entities and Joints before the
        /// entity itself, so no joint is left pointing at a removed node. The entity is removed
        /// from DataEntities even when it is not in entities.
        /// </summary>
        protected virtual void RemoveEntity(DataEntityModel model)
        {
            if (entities.Contains(model))
            {
                foreach (JointModel join in model.GetJoints())
                {
                    join.DetachFromEntities();
                    if (entities.Contains(join))
                    {
                        entities.Remove(join);    
                    }
                    if (Joints.Contains(join))
                    {
                        Joints.Remove(join);
                    }
                }
                entities.Remove(model);


            }
            if (DataEntities.Contains(model))
            {
                DataEntities.Remove(model);
            }
        }

        /// <summary>
        /// Data, Position and ConnectorMode are overwritten even if the caller set them. NeedUpdate
        /// makes the next DoLayout clamp the entity to the canvas. Because the cache is keyed by
        /// Data, an entity whose Data already has a cached position is moved there by that layout.
        /// </summary>
        protected DataEntityModel AddEntityAt(Point position, DataEntityModel entity, object data,
                                              ConnectorModes connectorMode)
        {
            entity.Data = data;
            entity.Position = position;
            entity.ConnectorMode = connectorMode;
            entity.NeedUpdate = true;

            if (entity.DescriptionSpacing == 0)
            {
                entity.DescriptionSpacing = this.defaultDescriptionSpacing;
            }
            entity.JointAttached += this.OnJointAttachedToEntity;
            entity.JointDetaching += this.OnJointDetachingFromEntity;

            AppendEntities(entity);
            DataEntities.Add(entity);

            return entity;
        }

        protected virtual void OnJointDetachingFromEntity(DataEntityModel sender, JointModel joint)
        {
        }

        protected virtual void OnJointAttachedToEntity(DataEntityModel sender, JointModel joint)
        {
        }

        /// <summary>
        /// A circle gets radius 30 and a square gets 20 by 20 with 8 connectors, and both get
        /// DescriptionSizeFactor 1.5. The square's Position is set by the overload this method
        /// delegates to. An unknown type throws ArgumentOutOfRangeException naming "type".
        /// </summary>
        protected DataEntityModel AddEntityAt(Point position, EntityTypes type, object data,
                                              ConnectorModes connectorMode)
        {
            DataEntityModel entity;
            switch (type)
            {
                case EntityTypes.Circle:
                    entity = new CircleModel(this)
                       {
                           Radius = 30,
                           Data = data,
                           Position = position,
                           DescriptionSizeFactor = 1.5,
                       };
                    break;
                case EntityTypes.Square:
                    entity = new CuboidModel(this)
                       {
                          Height = 20,
                          Width = 20,
                          NumberOfConnectors = 8,
                          Data = data,
                          DescriptionSizeFactor = 1.5,
                      }; 
                    break;
                default:
                    throw new ArgumentOutOfRangeException("type");
            }

            return AddEntityAt(position, entity, data, connectorMode);
        }

        /// <summary>
        /// Does not call DoLayout itself, unlike the Delete key path in OnKeyUp.
        /// </summary>
        protected virtual void RemoveSelectedJoint()
        {
            if (SelectedJoint != null)
            {
                RemoveJoint(SelectedJoint);
            }
        }

        /// <summary>
        /// Deselecting first raises JointDeSelected and resets both end entities to Nothing while
        /// the joint is still attached. Each collection is checked before removal, so a joint that
        /// is in neither collection is only deselected and detached. DraggedJoint is cleared when
        /// it is the removed joint.
        /// </summary>
        protected void RemoveJoint(JointModel joint)
        {
            DeselectJoint(joint);
            joint.DetachFromEntities();
            if (entities.Contains(joint))
            {
                entities.Remove(joint);
            }
            if (Joints.Contains(joint))
            {
                Joints.Remove(joint);
            }
            if (DraggedJoint == joint)
            {
                DraggedJoint = null;
            }
        }

        /// <summary>
        /// The new joint takes the current jointThickness and a description spacing of 10.
        /// ignoreAcceptanceTest is passed on to JointModel.AttachToEntities.
        /// </summary>
        protected JointModel AttachJointToEntities(DataEntityModel startEntity, DataEntityModel endEntity,
                                                   bool ignoreAcceptanceTest)
        {
            JointModel joint = new JointModel(this)
                                   {
                                       Thickness = jointThickness,
                                       StartEntity = startEntity,
                                       EndEntity = endEntity,
                                       DescriptionSpacing = 10
                                   };

            return AttachJointToEntities(joint, ignoreAcceptanceTest);
        }

        protected JointModel AttachJointToEntities(DataEntityModel startEntity, DataEntityModel endEntity)
        {
            return AttachJointToEntities(startEntity, endEntity, false);
        }

        /// <summary>
        /// When JointModel.AttachToEntities returns false, null is returned and no collection
        /// changes.
        /// </summary>
        protected JointModel AttachJointToEntities(JointModel joint, bool ignoreAcceptanceTest)
        {
            if (joint.AttachToEntities(ignoreAcceptanceTest))
            {
                if (!entities.Contains(joint))
                {
                    Joints.Add(joint);
                    // The joint is added to Joints before its index is computed, so it lands right
                    // after the existing joints. Example: with joints at indices 0 and 1, a third
                    // joint goes to index 2, ahead of every data entity. A joint already in
                    // entities, such as the dragged one appended at the end, is moved to that same
                    // last joint slot.
                    entities.Insert(Joints.Count - 1, joint);
                }
                else
                {
                    entities.Move(entities.IndexOf(joint), Joints.Count - 1);
                }

                if (JointAttached != null)
                {
                    JointAttached(joint);
                }

                DoLayout();

                joint.IsHitTestVisible = true;

                return joint;
            }
            return null;
        }

        protected JointModel AttachJointToEntities(JointModel joint)
        {
            return AttachJointToEntities(joint, false);
        }

        /// <summary>
        /// Inserts or overwrites the entry for model.Data. Entities with null Data are skipped.
        /// </summary>
        protected void AddPositionToCache(EntityModel model)
        {
            if (model.Data != null)
            {
                if (EntityScreenLocsCache.ContainsKey(model.Data))
                {
                    EntityScreenLocsCache[model.Data] = model.Position;
                }

                else
                {
                    EntityScreenLocsCache.Add(model.Data, model.Position);
                }
            }
        }

        /// <summary>
        /// Works in three passes. The first restores cached positions and clamps flagged entities
        /// that are not being dragged. The second runs layout for each entity still flagged and
        /// clears its flag. The third lays out flagged joints after every data entity has its final
        /// position for this call. A flagged entity is laid out in both the first and second pass.
        /// </summary>
        protected void DoLayout()
        {
            foreach (DataEntityModel model in DataEntities)
            {
                UpdateModelPosition(model);
            }

            foreach (DataEntityModel model in DataEntities)
            {
                if (model.NeedUpdate)
                {
                    model.DoLayout();
                    model.NeedUpdate = false;
                }
            }

            foreach (JointModel j in Joints)
            {
                if (j.NeedUpdate)
                {
                    j.DoLayout();
                    j.NeedUpdate = false;
                }
            }
        }

        /// <summary>
        /// Positions are written to the cache as well as to the model, so DoLayout's cache restore
        /// keeps them instead of overwriting them with older entries. With no data entities, angle
        /// is 360.0 / 0, which is positive infinity as a double and not an exception, and the loop
        /// does not run.
        /// </summary>
        protected void DoAutoLayout()
        {
            double angle = 360.0 / DataEntities.Count;
            double step = (Math.PI * angle) / 180.0;
            int cnt = 0;
            foreach (DataEntityModel model in DataEntities)
            {
                // Worked example with the defaults (radius 100, center (300,300)) and four
                // entities: step is pi/2, so cnt 0 gives (100, 200) and cnt 1 gives (400, 100).
                double x = ((AutolayoutRadius - AutolayoutCenter.X) * Math.Cos(cnt * step)) - ((0 - AutolayoutRadius) * Math.Sin(cnt * step)) + AutolayoutCenter.Y;
                double y = ((AutolayoutRadius - AutolayoutCenter.X) * Math.Sin(cnt * step)) + ((0 - AutolayoutRadius) * Math.Cos(cnt * step)) + AutolayoutCenter.Y;

                model.Position = new Point(x, y);
                AddPositionToCache(model);
                cnt++;
                model.NeedUpdate = true;
            }
            DoLayout();
        }

        /// <summary>
        /// Returns the last matching entity in DataEntities order, which is insertion order and not
        /// the order of entities. Returns null when nothing matches.
        /// </summary>
        protected DataEntityModel FindEntityAt(Point pt)
        {
            DataEntityModel rv = null;
            foreach (DataEntityModel model in DataEntities)
            {
                if (model.HitTest(pt))
                {
                    rv = model;
                }
            }
            return rv;
        }

        /// <summary>
        /// The first call creates the rectangle anchored at the point and appends it to entities.
        /// Later calls span it to the point and recompute the selection, so the selection first
        /// changes on the second move.
        /// </summary>
        private void SetSelectionRect(Point point)
        {
            if (oldMousePosition.X == 0 && oldMousePosition.Y == 0)
            {
                oldMousePosition = point;
            }

            if (selectionRectangle == null)
            {
                selectionRectangle = new SelectionRectangleModel(this)
                                         {
                                             Position = point,
                                             Anchor = point
                                         };
                entities.Add(selectionRectangle);
            }

            else
            {
                selectionRectangle.SpanRectangle(point);
                FindSelectionRectEntities();
            }
        }

        /// <summary>
        /// The selection is rebuilt on every move: entities inside become Preselected and all
        /// others are deselected, so shrinking the rectangle drops entities again.
        /// </summary>
        private void FindSelectionRectEntities()
        {
            foreach (DataEntityModel model in DataEntities)
            {
                if (selectionRectangle.Contains(model))
                {
                    SelectEntity(model, EntityStates.Preselected);
                }
                else
                {
                    DeselectEntity(model);
                }
            }
        }

        /// <summary>
        /// Entities in the Dragging state are skipped so that a cached position cannot pull them
        /// back during a drag. Example: canvasWidth 500, Width 40, DescriptionWidth 80 and ScreenX
        /// 450 give w = 80; 530 &gt; 500, so ScreenX becomes 420. The right and bottom clamps run
        /// before the left and top ones, so an entity wider than the canvas ends at 0. The clamped
        /// position is not written back to the cache.
        /// </summary>
        private void UpdateModelPosition(EntityModel model)
        {
            if (model.State != EntityStates.Dragging && model.NeedUpdate)
            {
                if (model.Data != null && EntityScreenLocsCache.ContainsKey(model.Data))
                {
                    model.Position = EntityScreenLocsCache[model.Data];
                }

                double w = Math.Max(model.Width, model.DescriptionWidth);
                if (model.ScreenX + w > canvasWidth)
                {
                    model.ScreenX = canvasWidth - w;
                }
                if (model.ScreenY + model.Height > canvasHeight)
                {
                    model.ScreenY = canvasHeight - model.Height;
                }
                if (model.ScreenX < 0)
                {
                    model.ScreenX = 0;
                }
                if (model.ScreenY < 0)
                {
                    model.ScreenY = 0;
                }

                model.DoLayout();
            }
        }

        /// <summary>
        /// Every entity in SelectedDataEntities must be a DataEntityModel, because the foreach
        /// casts each item and throws InvalidCastException otherwise. Example: previous point
        /// (100,100) and current point (110,95) give v = (10,-5) for each entity. The first move
        /// seeds oldMousePosition, so it moves nothing and leaves draggingDataEntites unchanged.
        /// </summary>
        private void DragSelectedDataEntites(Point position)
        {
            if (SelectedDataEntities.Count <= 0)
            {
                return;
            }
            if (oldMousePosition.X == 0 && oldMousePosition.Y == 0)
            {
                oldMousePosition = position;
            }

            if (this.Cursor != CursorType.ScrollAll)
            {
                this.Cursor = CursorType.ScrollAll;
            }

            foreach (DataEntityModel joint in SelectedDataEntities)
            {
                joint.State = EntityStates.Dragging;
                Point v = new Point(position.X - oldMousePosition.X, position.Y - oldMousePosition.Y);
                joint.RelativeMovement(v);
                joint.TriggerNeedUpdate();

                draggingDataEntites = (draggingDataEntites || v.X != 0 || v.Y != 0);
            }
            DoLayout();
            oldMousePosition = position;
        }

        /// <summary>
        /// The local hoverOverEntity shadows the field, so this method does not change
        /// HoverOverEntity. The cursor shows No over an entity that would reject the joint.
        /// DoLayout runs on every call, even when no joint is being dragged.
        /// </summary>
        private void DragJoint(Point position)
        {
            if (DraggedJoint != null)
            {
                DraggedJoint.ScreenX2 = position.X;
                DraggedJoint.ScreenY2 = position.Y;

                DataEntityModel hoverOverEntity = FindEntityAt(position);

                if (hoverOverEntity != null)
                {
                    this.Cursor = (hoverOverEntity.JointIsAcceptable(DraggedJoint)) ? CursorType.Arrow : CursorType.No;
                }
                else
                {
                    this.Cursor = CursorType.Arrow;
                }
            }
            DoLayout();
        }

        /// <summary>
        /// Used to discard a joint that was never attached.
        /// </summary>
        private void RemoveDraggedJoint()
        {
            if (DraggedJoint != null)
            {
                DraggedJoint.DetachFromEntities();
                RemoveJoint(DraggedJoint);
            }
        }

        /// <summary>
        /// A joint moves to the last joint slot, Joints.Count - 1. For a data entity, its joints
        /// move to that slot first and then the entity moves to the last index. Its index is looked
        /// up after the joint moves, which shift positions. Example: [J0,J1,A,B] with J0 attached
        /// to A becomes [J1,J0,A,B] and then [J1,J0,B,A].
        /// </summary>
        private void BringEntityToForeground(EntityModel model)
        {
            if (model != null && entities.Contains(model))
            {
                if (model is JointModel)
                {
                    entities.Move(entities.IndexOf(model), Joints.Count - 1);
                }
                else
                {
                    DataEntityModel dataEntity = model as DataEntityModel;
                    if (dataEntity != null)
                    {
                        List<JointModel> joints = dataEntity.GetJoints();
                        foreach (JointModel j in joints)
                        {
                            if (entities.Contains(j))
                            {
                                entities.Move(entities.IndexOf(j), Joints.Count - 1);
                            }
                        }
                    }
                    entities.Move(entities.IndexOf(model), entities.Count - 1);
                }
            }
        }

        /// <summary>
        /// Inserts before the current last item rather than after it. Example: [J0,A,B] plus C
        /// gives [J0,A,C,B]. An empty collection uses index 0, and an entity that is already
        /// present is ignored.
        /// </summary>
        private void AppendEntities(EntityModel model)
        {
            if (model != null && !entities.Contains(model))
            {
                int index;
                if (entities.Count == 0)
                {
                    index = 0;
                }
                else
                {
                    index = entities.Count - 1;
                }
                entities.Insert(index, model);
            }
        }

        private void DeselectEntities(List<EntityModel> models)
        {
            DeselectEntities(models, null);
        }

        /// <summary>
        /// The excluded entity is taken out of the list first, so DeselectEntity sets it to Nothing
        /// but does not remove it, and it is then re-added. Every entity in models, the excluded
        /// one included, ends in state Nothing. OnEntitiesDeselected receives the full list and the
        /// exclusion.
        /// </summary>
        private void DeselectEntities(List<EntityModel> models, DataEntityModel modelToBeExcluded)
        {
            if (modelToBeExcluded != null && selectedDataEntities.Contains(modelToBeExcluded))
            {
                selectedDataEntities.Remove(modelToBeExcluded);
            }
            foreach (EntityModel model in models)
            {
                DeselectEntity(model);
            }
            if (modelToBeExcluded != null)
            {
                selectedDataEntities.Add(modelToBeExcluded);
            }
            OnEntitiesDeselected(models, modelToBeExcluded);
        }

        /// <summary>
        /// Sets the state even when the entity is not in SelectedDataEntities.
        /// FindSelectionRectEntities relies on this for entities outside the rubber band.
        /// </summary>
        private void DeselectEntity(EntityModel entity)
        {
            entity.State = EntityStates.Nothing;
            if (SelectedDataEntities.Contains(entity))
            {
                SelectedDataEntities.Remove(entity);
            }
        }

    }
}
