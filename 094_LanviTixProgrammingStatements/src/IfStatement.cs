/*
 * Models an IF statement as a scope whose child statements include a THEN scope and an optional
 * ELSE scope, each tagged with a hidden boolean marker property. OnCreated creates the condition
 * and comment properties, adds the THEN scope and then an ELSE scope. OnLoaded rebuilds the
 * ThenScope and ElseScope references by searching the child statements for those markers.
 * EnsureElseScope and RemoveElseScope keep the ElseScope reference in step with the child list.
 * GetProperties hands the condition, with a boolean-expression check, and three comment properties
 * to the property editor.
 */
using System.Collections.Generic;
using System.Linq;
using LanviTix.Programming.Statements.Icons;
using LanviTix.Programming.Statements.PropertyEditor;
using LanviTix.Properties;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Statements;
using TelveVo.Create3D;

namespace LanviTix.Programming.Statements
{
    [PropertyTranslator(typeof(StatementDefaultPropertyTranslator))]
    [PythonIdentifier("If", "IfElse")]
    public class IfStatement : LanviTixScopeStatement, ICustomIcon, ILanviTixIfStatement
    {
        public string IconName
        {
            get { return IconNames.IfStatementIcon; }
        }

        public string Condition
        {
            // Falls back to an empty string only if the property is missing; a newly created
            // statement gets "TRUE" from OnCreated instead.
            get { return this.GetPropertyValue("Condition", string.Empty); }
            set { this.SetPropertyValue("Condition", value); }
        }
        
        /// <summary>
        /// IF-THEN Scope.
        /// </summary>
        public ILanviTixCaseScopeStatement ThenScope { get; private set; }

        /// <summary>
        /// IF-ELSE scope
        /// </summary>
        public ILanviTixCaseScopeStatement ElseScope { get; private set; }

        /// <summary>
        /// Ensure that an ELSE statement exists.
        /// </summary>
        public void EnsureElseScope()
        {
            // A second call leaves the existing ELSE scope in place rather than adding a duplicate
            // child.
            if (ElseScope != null)
            {
                return;
            }
            ElseScope = AddStatement<ElseScopeStatement>();
            // The hidden IsElseScope flag is what OnLoaded searches for to find this child again.
            ElseScope.CreateProperty<bool>("IsElseScope", true).SetInvisible();
        }

        /// <summary>
        /// Removes the ELSE statement.
        /// </summary>
        public void RemoveElseScope()
        {
            // Calling this when there is no ELSE scope does nothing.
            if (ElseScope == null)
            {
                return;
            }
            DeleteStatement(ElseScope);
            // Clearing the reference lets a later EnsureElseScope add a fresh ELSE scope.
            ElseScope = null;
        }

        /// <summary>
        /// Child scope for the THEN branch; its GetProperties yields nothing, so the editor shows
        /// no properties for it.
        /// </summary>
        internal class ThenScopeStatement : LanviTixScopeStatement, ILanviTixCaseScopeStatement
        {
            public override string Id => "Then";

            public LanviTixCaseScopeType CaseType => LanviTixCaseScopeType.Then;

            public IEnumerable<IPropertyDescriptor> GetProperties()
            {
                yield break;
            }

            public override string ToString()
            {
                return "THEN";
            }
        }

        /// <summary>
        /// Child scope for the ELSE branch, built like the THEN scope but reporting the Else case
        /// type.
        /// </summary>
        internal class ElseScopeStatement : LanviTixScopeStatement, ILanviTixCaseScopeStatement
        {
            public override string Id => "Else";

            public LanviTixCaseScopeType CaseType => LanviTixCaseScopeType.Else;
            
            public IEnumerable<IPropertyDescriptor> GetProperties()
            {
                yield break;
            }

            public override string ToString()
            {
                return "ELSE";
            }
        }

        public IEnumerable<IPropertyDescriptor> GetProperties()
        {
            // The edited value is cast to string and passed to ValidateBooleanExpression.
            yield return new SimPropertyDescriptor(GetProperty("Condition"))
                    .WithDisplayName(Properties.Resources.ConditionDisplayName)
                    .WithDescription(Properties.Resources.ConditionDescription)
                        .AddValidation(value => (this.ValidateBooleanExpression((string)value)));

            // The 'normal' if statement comment
            yield return new SimPropertyDescriptor(GetCommentProperty())
                    .WithDisplayName(Properties.Resources.CommentDisplayName);

            // Comment for ELSE line
            yield return new SimPropertyDescriptor(GetCommentProperty("ElseComment"))
                    .WithDisplayName(Properties.Resources.ElseCommentDisplayName);

            // Comment for ENDIF line
            yield return new SimPropertyDescriptor(GetCommentProperty("EndIfComment"))
                    .WithDisplayName(Properties.Resources.EndIfCommentDisplayName);        
        }

        public override string ToString()
        {
            // With the default condition from OnCreated this gives "IF TRUE".
            return "IF " + Condition;
        }

        protected override void OnCreated()
        {
            // The conditional expression.
            CreateProperty("Condition", "TRUE");
            // The 'normal' if statement comment
            CreateProperty<string>("Comment", null);
            CreateProperty<string>("ElseComment", null);
            CreateProperty<string>("EndIfComment", null);

            // Set the up the THEN scope.
            ThenScope = AddStatement<ThenScopeStatement>();
            // IsThenScope is hidden from the editor and lets OnLoaded identify this child.
            ThenScope.CreateProperty<bool>("IsThenScope", true).SetInvisible();

            // Set up an ELSE scope
            EnsureElseScope();
            
            Name = "IF";
        }

        protected override void OnLoaded()
        {
            base.OnLoaded();
            // Children are matched by their hidden marker flags rather than by type or position;
            // if several carry a flag, the first one wins.
            ThenScope = Statements.OfType<ILanviTixCaseScopeStatement>().FirstOrDefault(f => f.GetPropertyValue<bool>("IsThenScope", false));
            // FirstOrDefault leaves ElseScope null when no child has the flag, for example when
            // RemoveElseScope was called before saving.
            ElseScope = Statements.OfType<ILanviTixCaseScopeStatement>().FirstOrDefault(f => f.GetPropertyValue<bool>("IsElseScope", false));
        }
    }
}
