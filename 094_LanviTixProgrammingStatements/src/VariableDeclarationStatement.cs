/*
 * Declaration statement that stores a data type, one or more comma-separated variable names and an
 * optional In/Out parameter mode as named properties. ToString renders the declaration line,
 * optionally prefixed with DECL, and ToSignatureString renders each name with its mode for a
 * parameter list. When the parameter mode changes, OnParameterTypeChanged either drops the
 * ParameterIndex property (mode None) or assigns the next free index among the routine's parameter
 * declarations. The handler is attached both when the property is created and again in OnLoaded.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Caliburn.Micro;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Programs;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.Programming.Statements.Icons;
using LanviTix.Programming.Statements.PropertyEditor;
using LanviTix.Programming.Statements.Properties;
using LanviTix.Properties;
using TelveVo.Create3D;

namespace LanviTix.Programming.Statements
{
    /// <summary>
    /// Represents simulation specific variable declaration using DECL.
    /// </summary>
    [PropertyTranslator(typeof(StatementDefaultPropertyTranslator))]
    [PythonIdentifier("VariableDeclaration", new string[] { "Variable" })]
    public class VariableDeclarationStatement
        : LanviTixStatement, ILanviTixVariableDeclarationStatement, ICustomIcon, IPropertyProvider
    {
        /// <inheritdoc />
        public string IconName => IconNames.VariableDeclarationStatementIcon;

        /// <inheritdoc />
        public string DataType
        {
            get => this.GetPropertyValue(nameof(DataType), string.Empty);
            set => this.SetPropertyValue(nameof(DataType), value);
        }

        /// <inheritdoc />
        public FunctionParameterType ParameterType
        {
            // The mode is stored as a string list property (see AddParameterTypeProperty) and read
            // back as the enum, with None as the fallback.
            get => this.GetEnumPropertyValue(nameof(ParameterType), FunctionParameterType.None);
            set => this.SetEnumPropertyValue(nameof(ParameterType), value);
        }

        /// <inheritdoc />
        public string VariableName
        {
            get => this.GetPropertyValue(nameof(VariableName), string.Empty);
            set => this.SetPropertyValue(nameof(VariableName), value);
        }

        /// <inheritdoc />
        public int ParameterIndex
        {
            // int.MaxValue is the "not yet assigned" marker: OnParameterTypeChanged checks for it
            // and GetNextParameterIndex skips it.
            get => this.GetPropertyValue(nameof(ParameterIndex), int.MaxValue);
            set => this.SetPropertyValue(nameof(ParameterIndex), value, false);
        }

        /// <inheritdoc />
        public string ToSignatureString()
        {
            // Empty pieces are dropped and each name is trimmed. For example, "a,, b" with mode In
            // gives "a:IN, b:IN", while mode None gives entries such as "a:NONE".
            var variableNames = VariableName.Split(new[] {','}, StringSplitOptions.RemoveEmptyEntries);

            var modifier = ParameterType.ToString().ToUpperInvariant();
            return string.Join(", ", variableNames.Select(name => name.Trim() + ":" + modifier));
        }
        
        /// <inheritdoc />
        public IEnumerable<IPropertyDescriptor> GetProperties()
        {
            yield return GetProperty(nameof(VariableName))
                .For()
                .WithDisplayName(Resources.VariableNameDisplayName);

            // The completion task is fetched at once, while the descriptor list is being
            // enumerated, so Routine.Program must be reachable at that point.
            yield return GetProperty(nameof(DataType))
                .For()
                .WithDisplayName(Resources.DataTypeDisplayName)
                .SetAutoCompletionItems(GetDataTypeAutoCompletionItems(this));

            yield return GetProperty("Comment")
                .For()
                .WithDisplayName(Resources.CommentDisplayName);

            yield return GetProperty(nameof(ParameterType))
                .For()
                .WithDisplayName(Resources.ParameterTypeDisplayName);
        }

        /// <summary>
        /// Gets or sets value if this declaration is declar with DECL or just VAR
        /// </summary>
        /// <remarks>
        /// Used in order to match declarations already defined in the KRL code that for one
        /// reason or another does not have a DECL before it.
        /// </remarks>
        public bool UseDecl
        {
            get => this.GetPropertyValue(nameof(UseDecl), false);
            set => this.SetPropertyValue(nameof(UseDecl), value);
        }

        /// <inheritdoc />
        public override string ToString()
        {
            // With the defaults from OnCreated this yields "DECL INT VAR", and with UseDecl false
            // it yields "INT VAR".
            return (UseDecl ? "DECL " : string.Empty) + 
                   $"{DataType} {VariableName}";
        }

        /// <inheritdoc />
        protected override void OnCreated()
        {
            this.CreateProperty<string>(nameof(VariableName), "VAR");
            this.CreateProperty<string>(nameof(DataType), "INT");
            this.CreateComment();
            AddParameterTypeProperty();
            // Created as true, so new declarations print DECL, and hidden from the property
            // editor.
            this.CreateProperty<bool>(nameof(UseDecl), true).SetInvisible();
            Name = Resources.VariableDeclaration;
            base.OnCreated();
        }
        
        /// <inheritdoc />
        protected override void OnLoaded()
        {
            // Attaches the same handler that AddParameterTypeProperty attaches, here to the
            // property looked up by name.
            GetProperty(nameof(ParameterType)).PropertyChanged += OnParameterTypeChanged;
            base.OnLoaded();
        }

        private static Task<IEnumerable<AutoCompletionItem>> GetDataTypeAutoCompletionItems(IStatement statement)
        {
            var autoCompletionProvider = IoC.Get<IProgramAutoCompletionProvider>();
            // A null provider makes the result null instead of a task.
            return autoCompletionProvider?.GetDataTypesAsync(statement.Routine.Program);
        }

        private void AddParameterTypeProperty()
        {
            var property = CreateProperty(typeof(string), PropertyConstraintType.List, nameof(ParameterType));
            property.AllowedValues.Add(new PropertyAllowedValue("None", "None", "None"));
            property.AllowedValues.Add(new PropertyAllowedValue("In", "In", "In"));
            property.AllowedValues.Add(new PropertyAllowedValue("Out", "Out", "Out"));
            // Set before the handler is attached, so this initial None does not trigger
            // OnParameterTypeChanged.
            property.Value = "None";
            property.PropertyChanged += OnParameterTypeChanged;
        }

        private void OnParameterTypeChanged(object sender, PropertyChangedEventArgs e)
        {
            if (ParameterType == FunctionParameterType.None)
            {
                // Returning to None drops the index. Switching between In and Out keeps an index
                // that is already assigned, because it is no longer int.MaxValue.
                this.RemoveProperty(nameof(ParameterIndex));
                return;
            }

            if (ParameterIndex == int.MaxValue)
                ParameterIndex = GetNextParameterIndex();
        }

        private int GetNextParameterIndex()
        {
            // Returns the highest assigned parameter index plus one. The prepended -1 gives the
            // first parameter index 0 and keeps Max from failing on an empty sequence. Indices 0
            // and 2 give 3, so gaps are not refilled. This statement itself is skipped because its
            // own index is still int.MaxValue.
            return StatementWalker.GetAllStatements(Routine)
                    .OfType<VariableDeclarationStatement>()
                    .Where(v => v.ParameterType != FunctionParameterType.None && v.ParameterIndex != int.MaxValue)
                    .Select(v => v.ParameterIndex)
                    .Prepend(-1)
                    .Max() +
                   1;
        }
    }
}
