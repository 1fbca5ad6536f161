/*
 * Lets a user capture the controller's current position as a point declaration for a module. The
 * constructor indexes the module's declarations and its point-typed variables, subscribes to the
 * runtime manager's position and connection-error events, and then sets Name. Each change to Name,
 * Type, Comment or the position recomputes Header and the generated Krl text. Krl stays empty
 * while the name is blank or fails GetNameError. The touch-up command only raises TouchUpAccepted,
 * and consumers then read Krl, Name and IsNewPoint from the model. Disposing removes the event
 * handlers and also disposes the runtime manager, so the model owns it.
 */
namespace BelneVel.EditorsAdapter.TouchUp
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Text;
    using System.Windows.Input;

    using BelneVel.Contracts.RuntimeManager;
    using BelneVel.CoreUtil.Windows;
    using BelneVel.CoreUtil.Windows.Input;
    using BelneVel.Editors.Krl;
    using BelneVel.Krl2;
    using BelneVel.Krl2.Contracts;
    using BelneVel.Krl2.Interfaces;
    using BelneVel.Krl2.ObjectModel;
    using BelneVel.OnlineServicesFacade;
    using JetBrains.Annotations;

    using Resources = BelneVel.Editors.Properties.Resources;

    public class TouchUpViewModel
        : NotifyPropertyChanged, IDisposable, IDataErrorInfo
    {
        /// <summary>
        /// Point types offered to the user, in the order the constructor lists them; E6POS comes
        /// first and is also the initial Type.
        /// </summary>
        private readonly IList<BaseTypeEnum> availableTypes;
        /// <summary>
        /// Every identifiable declaration from the module's declaration list and from its
        /// functions' bodies, keyed by name ignoring case; used to reject names that non-point
        /// declarations already hold.
        /// </summary>
        private readonly IDictionary<string, IIdentifiable> existingDeclarations;
        /// <summary>
        /// Variables in the module's declaration list whose base type is one of availableTypes,
        /// keyed ignoring case; a name found here is edited rather than created.
        /// </summary>
        private readonly IDictionary<string, IVariableDeclaration> existingPoints;
        private readonly IRuntimeManagerFacade runtimeManager;
        private readonly RelayCommand touchUpCommand;
        private string comment;

        /// <summary>
        /// Last position read from the controller; each PositionChanged event replaces it, and
        /// UpdateHeader and UpdateKrl read it.
        /// </summary>
        private PositionInformation currentPosition;
        private bool disposed;
        private string header;
        private string krl;
        private string name;
        private BaseTypeEnum type;
        private bool isNewPoint;

        /// <summary>
        /// A touch-up of the robot's current position (read from the controller and followed while the model lives)
        /// into a point of the module; a point name that exists in the module edits that point.
        /// </summary>
        /// <param name="runtimeManager">The controller's runtime manager.</param>
        /// <param name="module">The module the point is declared in.</param>
        /// <param name="pointName">The point's name.</param>
        public TouchUpViewModel([NotNull] IRuntimeManagerFacade runtimeManager, [NotNull] IKrlModule module, string pointName)
        {
            this.runtimeManager = runtimeManager ?? throw new ArgumentNullException(nameof(runtimeManager));
            if (module == null)
            {
                throw new ArgumentNullException(nameof(module));
            }

            this.availableTypes = new List<BaseTypeEnum> { BaseTypeEnum.E6POS, BaseTypeEnum.POS, BaseTypeEnum.FRAME, BaseTypeEnum.E6AXIS, BaseTypeEnum.AXIS };
            this.existingDeclarations = GetExistingDeclarations(module);
            this.existingPoints = GetExistingPoints(module, this.availableTypes);
            this.ExistingNames = this.existingPoints.Keys.ToList();
            this.touchUpCommand = new RelayCommand(this.TouchUp, this.CanTouchUp);
            this.type = BaseTypeEnum.E6POS;
            // The position is read before UpdateHeader and before Name is set, because both the
            // header and the generated Krl are built from it.
            this.currentPosition = runtimeManager.GetPosition();
            this.runtimeManager.ConnectionErrorOccurred += this.OnConnectionErrorOccurred;
            this.runtimeManager.PositionChanged += this.OnPositionChanged;
            this.UpdateHeader();
            // Name is assigned last so its setter can look up existingPoints, set Comment, Type
            // and IsNewPoint, and build Krl against fully initialised fields; a null pointName
            // equals the null initial field, so the setter returns early and Krl is left unset.
            this.Name = pointName;
        }

        public event EventHandler<TouchUpErrorEventArgs> ErrorOccurred;

        public event EventHandler TouchUpAccepted;

        /// <summary>
        /// Object-level error for IDataErrorInfo; it is the same text as the Name column error, and
        /// empty when the name is blank or valid.
        /// </summary>
        public string Error => this.GetNameError();

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        public IList<BaseTypeEnum> AvailableTypes => this.availableTypes;

        public string Comment
        {
            get => this.comment;
            set
            {
                if (this.comment == value)
                {
                    return;
                }

                this.comment = value;
                this.FirePropertyChanged(() => this.Comment);
                this.UpdateKrl();
            }
        }

        /// <summary>
        /// A list of the existing point names taken once in the constructor, so it does not follow
        /// later changes to the module.
        /// </summary>
        public IList<string> ExistingNames { get; }

        public string Header
        {
            get => this.header;
            private set
            {
                if (this.header == value)
                {
                    return;
                }

                this.header = value;
                this.FirePropertyChanged(() => this.Header);
            }
        }

        public string Krl
        {
            get => this.krl;
            private set
            {
                if (this.krl == value)
                {
                    return;
                }

                this.krl = value;
                this.FirePropertyChanged(() => this.Krl);
            }
        }

        public string Name
        {
            get => this.name;
            set
            {
                if (this.name == value)
                {
                    return;
                }

                this.name = value;
                // The command's availability depends on Name, so bound controls are told to query
                // CanTouchUp again.
                this.touchUpCommand.RaiseCanExecuteChanged();
                this.FirePropertyChanged(() => this.Name);

                // An existing point (matched ignoring case) loads its comment and base type; the
                // cast holds because GetExistingPoints only keeps BaseDataType declarations. A new
                // name keeps the current Type and clears the comment.
                if (this.existingPoints.TryGetValue(this.Name, out var oldPoint))
                {
                    this.Comment = oldPoint.Comment ?? string.Empty;
                    this.Type = ((BaseDataType)oldPoint.Type).Type;
                    this.IsNewPoint = false;
                }
                else
                {
                    this.IsNewPoint = true;
                    this.Comment = string.Empty;
                }

                // Comment and Type call UpdateKrl only when they change; this call covers the case
                // where neither did, such as a new name while the comment is already empty.
                this.UpdateKrl();
            }
        }

        public ICommand TouchUpCommand => this.touchUpCommand;

        public BaseTypeEnum Type
        {
            get => this.type;
            set
            {
                if (value == this.type)
                {
                    return;
                }

                this.type = value;
                this.FirePropertyChanged(() => this.Type);
                // Type decides whether the header shows the tool and base, and which components
                // the generated aggregate holds.
                this.UpdateHeader();
                this.UpdateKrl();
            }
        }

        public bool IsNewPoint
        {
            get => this.isNewPoint;
            set
            {
                if (this.isNewPoint == value)
                {
                    return;
                }

                this.isNewPoint = value;
                this.FirePropertyChanged(() => this.IsNewPoint);
            }
        }

        /// <summary>
        /// Per-column validation for bindings; only Name is checked, and every other column reports
        /// no error.
        /// </summary>
        public string this[string columnName] =>
            columnName == nameof(this.Name)
                ? this.GetNameError()
                : string.Empty;

        public override string ToString() =>
            $"Name: {this.Name}, Type: {this.Type}, Comment: {this.Comment}";

        /// <summary>
        /// Adds one component per member identifier of the structure, matching names ignoring case:
        /// A1 to A6 and E1 to E6 take axis values, while X, Y, Z, A, B, C, S and T take Cartesian
        /// values. Identifiers outside these are left out. The component keeps the identifier's own
        /// spelling, so a member named x receives CartesianPosition.X under the name x.
        /// </summary>
        [SuppressMessage("ReSharper", "SA1204", Justification = "StaticBeforeInstance")]
        private static IKrlAggregate CreateAggregate(
            [NotNull] IKrlStrucDeclaration struc,
            PositionInformation positionInformation)
        {
            var builder = StatementBuilder.CreateAggregate().Empty();
            foreach (var member in struc.Members)
            {
                foreach (var identifier in member.Identifiers)
                {
                    switch (identifier.Name.ToUpperInvariant())
                    {
                        case "A1":
                            builder.WithComponent(identifier.Name, positionInformation.AxesPositions.A1);
                            break;
                        case "A2":
                            builder.WithComponent(identifier.Name, positionInformation.AxesPositions.A2);
                            break;
                        case "A3":
                            builder.WithComponent(identifier.Name, positionInformation.AxesPositions.A3);
                            break;
                        case "A4":
                            builder.WithComponent(identifier.Name, positionInformation.AxesPositions.A4);
                            break;
                        case "A5":
                            builder.WithComponent(identifier.Name, positionInformation.AxesPositions.A5);
                            break;
                        case "A6":
                            builder.WithComponent(identifier.Name, positionInformation.AxesPositions.A6);
                            break;
                        case "E1":
                            builder.WithComponent(identifier.Name, positionInformation.AxesPositions.E1);
                            break;
                        case "E2":
                            builder.WithComponent(identifier.Name, positionInformation.AxesPositions.E2);
                            break;
                        case "E3":
                            builder.WithComponent(identifier.Name, positionInformation.AxesPositions.E3);
                            break;
                        case "E4":
                            builder.WithComponent(identifier.Name, positionInformation.AxesPositions.E4);
                            break;
                        case "E5":
                            builder.WithComponent(identifier.Name, positionInformation.AxesPositions.E5);
                            break;
                        case "E6":
                            builder.WithComponent(identifier.Name, positionInformation.AxesPositions.E6);
                            break;
                        case "X":
                            builder.WithComponent(identifier.Name, positionInformation.CartesianPosition.X);
                            break;
                        case "Y":
                            builder.WithComponent(identifier.Name, positionInformation.CartesianPosition.Y);
                            break;
                        case "Z":
                            builder.WithComponent(identifier.Name, positionInformation.CartesianPosition.Z);
                            break;
                        case "A":
                            builder.WithComponent(identifier.Name, positionInformation.CartesianPosition.A);
                            break;
                        case "B":
                            builder.WithComponent(identifier.Name, positionInformation.CartesianPosition.B);
                            break;
                        case "C":
                            builder.WithComponent(identifier.Name, positionInformation.CartesianPosition.C);
                            break;
                        case "S":
                            builder.WithComponent(identifier.Name, positionInformation.CartesianPosition.Status);
                            break;
                        case "T":
                            builder.WithComponent(identifier.Name, positionInformation.CartesianPosition.Turn);
                            break;
                    }
                }
            }

            return builder.Build();
        }

        /// <summary>
        /// Module-level declarations are entered first, then those inside each function. A later
        /// entry with the same name, ignoring case, overwrites an earlier one, so a function-local
        /// declaration replaces a module one of the same name.
        /// </summary>
        [SuppressMessage("ReSharper", "SA1001", Justification = "Fail.Safe")]
        [SuppressMessage("ReSharper", "CommaSpacing", Justification = "Fail.Safe")]
        private static IDictionary<string, IIdentifiable> GetExistingDeclarations([NotNull] IKrlModule module)
        {
            var existingDeclarations = new Dictionary<string, IIdentifiable>(StringComparer.InvariantCultureIgnoreCase);
            foreach (var declaration in module.DeclarationList.OfType<IIdentifiable>())
            {
                existingDeclarations[declaration.Id.Name] = declaration;
            }

            foreach (var function in module.SourceFile.GetFunctions())
            {
                foreach (var declaration in function.GetDeclarations().OfType<IIdentifiable>())
                {
                    existingDeclarations[declaration.Id.Name] = declaration;
                }
            }

            return existingDeclarations;
        }

        /// <summary>
        /// Searches only the module's declaration list, not function bodies, and keeps only
        /// declarations whose type is a BaseDataType listed in pointTypes; if a name repeats, the
        /// last declaration wins.
        /// </summary>
        [SuppressMessage("ReSharper", "SA1001", Justification = "Fail.Safe")]
        [SuppressMessage("ReSharper", "CommaSpacing", Justification = "Fail.Safe")]
        private static IDictionary<string, IVariableDeclaration> GetExistingPoints(
            [NotNull] IKrlModule module,
            [NotNull] ICollection<BaseTypeEnum> pointTypes)
        {
            var existingPoints =
                new Dictionary<string, IVariableDeclaration>(StringComparer.InvariantCultureIgnoreCase);

            foreach (var declaration in module.DeclarationList.OfType<IVariableDeclaration>())
            {
                if (declaration.Type is BaseDataType b && pointTypes.Contains(b.Type))
                {
                    existingPoints[declaration.Id.Name] = declaration;
                }
            }

            return existingPoints;
        }

        /// <summary>
        /// The parameter is ignored. A blank name shows no error message but still disables the
        /// command.
        /// </summary>
        private bool CanTouchUp(object obj)
        {
            return !string.IsNullOrEmpty(this.Name) &&
                   string.IsNullOrEmpty(this.GetNameError());
        }

        /// <summary>
        /// A blank name returns an empty string so no error shows before the user types. Otherwise
        /// the syntax is checked first, then collisions: a name that belongs to an existing point
        /// is allowed because it is edited, while any other declaration of that name yields a
        /// message saying where it lives.
        /// </summary>
        private string GetNameError()
        {
            if (string.IsNullOrEmpty(this.Name))
            {
                return string.Empty;
            }

            if (!KrlRegularExpressions.ValidNameRegex.IsMatch(this.Name))
            {
                return Resources.NoValidKrlName;
            }

            if (this.existingDeclarations.ContainsKey(this.Name) &&
                !this.existingPoints.ContainsKey(this.Name))
            {
                // A declaration that is not a KrlElement has no parent to inspect, so only the
                // generic message can be given.
                if (!(this.existingDeclarations[this.Name] is KrlElement e))
                {
                    return Resources.NameExists;
                }

                // The declaration-list parent is tested before the function parent, so an element
                // under a declaration list always gets the declaration-list message.
                var parent = e.GetParentNode<IDeclarationList>();
                if (parent != null)
                {
                    return Resources.NameExistsInDatfile;
                }

                var function = e.GetParentNode<IKrlFunction>();
                // The function's own name is put into the message; when neither parent is found,
                // the generic message is used.
                return function != null
                           ? string.Format(Resources.NameExistsInFunctionNamed, this.Name, function.Id.Name)
                           : Resources.NameExists;
            }

            return string.Empty;
        }

        /// <summary>
        /// Only these types get the tool and base suffix in the header; AXIS and E6AXIS fall to the
        /// default branch.
        /// </summary>
        private bool IsCartesianTypeSelected()
        {
            switch (this.Type)
            {
                case BaseTypeEnum.POS:
                case BaseTypeEnum.E6POS:
                case BaseTypeEnum.FRAME:
                    return true;
                default:
                    return false;
            }
        }

        private void OnConnectionErrorOccurred(object sender, ConnectionErrorEventArgs e)
        {
            // Connection errors are passed on to subscribers as the error's message text only.
            this.RaiseErrorOccurred(new TouchUpErrorEventArgs(e.Error.Message));
        }

        /// <summary>
        /// Each new position from the controller refreshes both the header, since the tool or base
        /// may have changed, and the generated Krl.
        /// </summary>
        private void OnPositionChanged(object sender, PositionChangedEventArgs e)
        {
            this.currentPosition = e.Position;
            this.UpdateHeader();
            this.UpdateKrl();
        }

        /// <summary>
        /// Accepting writes nothing itself; it only raises TouchUpAccepted, and the command's guard
        /// ensures Krl was generated for the current name.
        /// </summary>
        private void TouchUp(object obj)
        {
            this.FireTouchUpAccepted();
        }

        /// <summary>
        /// Builds the title and, for Cartesian types only, adds a "(tool, base)" suffix. Index -1
        /// shows the no-tool or no-base text, 0 shows the flange or world text, and any other index
        /// shows the name the controller reports. For example, tool index 3 with base index 0 gives
        /// the title followed by the tool's name and the world text in parentheses.
        /// </summary>
        private void UpdateHeader()
        {
            var builder = new StringBuilder();
            builder.Append(EditorsAdapter.Properties.Resources.KrlTouchUpPoint);

            if (this.IsCartesianTypeSelected())
            {
                builder.Append(" (");
                switch (this.currentPosition.ActiveToolIndex)
                {
                    case -1:
                        builder.Append(EditorsAdapter.Properties.Resources.TouchUpNoTool);
                        break;
                    case 0:
                        builder.Append(EditorsAdapter.Properties.Resources.TouchUpFlange);
                        break;
                    default:
                        builder.Append(this.currentPosition.ActiveToolName);
                        break;
                }

                builder.Append(", ");

                switch (this.currentPosition.ActiveBaseIndex)
                {
                    case -1:
                        builder.Append(EditorsAdapter.Properties.Resources.TouchUpNoBase);
                        break;
                    case 0:
                        builder.Append(EditorsAdapter.Properties.Resources.TouchUpWorld);
                        break;
                    default:
                        builder.Append(this.currentPosition.ActiveBaseName);
                        break;
                }

                builder.Append(")");
            }

            this.Header = builder.ToString();
        }

        /// <summary>
        /// A structure declaration derived from the selected type supplies the member list, so the
        /// aggregate holds exactly the components that type defines. The variable declaration is
        /// then rendered with the name, comment and aggregate as its initial value. A blank or
        /// invalid name yields an empty string instead.
        /// </summary>
        private void UpdateKrl()
        {
            if (!this.CanTouchUp(null))
            {
                this.Krl = string.Empty;
                return;
            }

            var baseDataType = new BaseDataType(this.type);
            var aggregate = CreateAggregate(
                StatementBuilder.CreateStrucDeclaration().FromType(baseDataType).Build(),
                this.currentPosition);

            this.Krl = StatementBuilder.CreateVariableDeclaration()
                .WithDataType(baseDataType)
                .AddIdentifier(this.Name)
                .WithComment(this.Comment)
                .WithInitialValue(aggregate)
                .Build()
                .ToKrl();
        }

        /// <summary>
        /// Cleanup runs once. Removing the handlers stops the runtime manager's events from keeping
        /// this model reachable, and the runtime manager is disposed as well, so it must not be
        /// shared with code that outlives this model.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    this.runtimeManager.ConnectionErrorOccurred -= this.OnConnectionErrorOccurred;
                    this.runtimeManager.PositionChanged -= this.OnPositionChanged;
                    this.runtimeManager.Dispose();
                }
            }

            this.disposed = true;
        }

        /// <summary>
        /// Virtual so derived models can intercept acceptance; the event is invoked only when it
        /// has subscribers.
        /// </summary>
        protected virtual void FireTouchUpAccepted()
        {
            this.TouchUpAccepted?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Virtual so derived models can intercept errors; with no subscribers, the error is
        /// dropped.
        /// </summary>
        protected virtual void RaiseErrorOccurred(TouchUpErrorEventArgs e)
        {
            this.ErrorOccurred?.Invoke(this, e);
        }
    }
}
