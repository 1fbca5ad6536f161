namespace LanviTix.Programming.PropertyEditor.ViewModels
{
    using System;
    using LanviTix.Programming.Statements;
    using LanviTix.Programming.Ui;
    using BelneVel.Krl2;
    using TelveVo.Create3D;

    /// <summary>
    /// Binds one assignment row to the UI; values are checked against the containing function
    /// before they are stored.
    /// </summary>
    public class AssignmentViewModel
    {
        /// <summary>
        /// The motion statement
        /// </summary>
        private readonly IStatement motionStatement;

        /// <summary>
        /// Initializes a new instance of the <see cref="AssignmentViewModel"/> class.
        /// </summary>
        /// <param name="assignment">The assignment.</param>
        /// <param name="motionStatement">The motion statement.</param>
        public AssignmentViewModel(Assignment assignment, IStatement motionStatement)
        {
            this.Assignment = assignment ?? throw new ArgumentNullException(nameof(assignment));
            // May be null; ValidateValue would then throw on the first value set.
            this.motionStatement = motionStatement;

            // The CanExecute lambdas are evaluated on demand, so the first and last rows disable
            // their move buttons.
            this.MoveUpCommand = new RelayCommand(_ => this.MoveUp(), _ => this.CanMoveUp());
            this.MoveDownCommand = new RelayCommand(_ => this.MoveDown(), _ => this.CanMoveDown());
        }

        /// <summary>
        /// Gets the assignment.
        /// </summary>
        /// <value>
        /// The assignment.
        /// </value>
        public Assignment Assignment { get; }

        /// <summary>
        /// Gets the index.
        /// </summary>
        /// <value>
        /// The index.
        /// </value>
        public string Index
        {
            get
            {
                return this.Assignment.Index.ToString();
            }
        }

        /// <summary>
        /// Gets the move down command.
        /// </summary>
        /// <value>
        /// The move down command.
        /// </value>
        public RelayCommand MoveDownCommand { get; }

        /// <summary>
        /// Gets the move up command.
        /// </summary>
        /// <value>
        /// The move up command.
        /// </value>
        public RelayCommand MoveUpCommand { get; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name
        {
            get
            {
                return this.Assignment.Name;
            }

            set
            {
                this.Assignment.Name = value;
            }
        }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        public string Value
        {
            get
            {
                return this.Assignment.Value;
            }

            set
            {
                // Validation runs first, so an invalid expression throws and the stored value
                // stays unchanged; the binding can show the message.
                this.ValidateValue(value);

                this.Assignment.Value = value;
            }
        }

        /// <summary>
        /// Deletes this instance.
        /// </summary>
        public void Delete()
        {
            this.Assignment.Remove();
        }

        /// <summary>
        /// Determines whether this instance can move down.
        /// </summary>
        /// <returns>True of this instance can move down, false otherwise.</returns>
        private bool CanMoveDown()
        {
            return !this.Assignment.IsLast();
        }

        /// <summary>
        /// Determines whether this instance can move up.
        /// </summary>
        /// <returns>True of this instance can move up, false otherwise.</returns>
        private bool CanMoveUp()
        {
            return !this.Assignment.IsFirst();
        }

        /// <summary>
        /// Moves this instance down.
        /// </summary>
        private void MoveDown()
        {
            this.Assignment.MoveDown();
        }

        /// <summary>
        /// Moves this instance up.
        /// </summary>
        private void MoveUp()
        {
            this.Assignment.MoveUp();
        }

        /// <summary>
        /// Validates the value.
        /// </summary>
        /// <param name="value">The value.</param>
        private void ValidateValue(string value)
        {
            var containingFunction = this.motionStatement.GetContainingFunction();
            var variableDeclaration = containingFunction.FindVariableDeclaration(this.Name);
            // If no variable with this name is declared, a null type is passed on to validation.
            ExpressionValidationResult expressionValidationResult = containingFunction.ValidateExpression(value, variableDeclaration?.Type);

            if (!expressionValidationResult.IsValid)
            {
                throw new InvalidOperationException(expressionValidationResult.ValidationMessage);
            }
        }
    }
}
