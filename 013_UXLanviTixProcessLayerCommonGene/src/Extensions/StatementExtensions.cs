/*
 * Provides statement helpers for the program editor. CheckIsDefeated reports which add-on, if any,
 * disables a statement's parent scope; it asks every IDefeatablePropertyEditor resolved from the
 * IoC container. GetPositionStatementsIn collects position statements from a statement tree and
 * walks nested scopes recursively.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Caliburn.Micro;
using UX.LanviTix.ProcessLayer.Common.General.ViewModels;
using UX.LanviTix.ProcessLayer.Shared;
using UX.LanviTix.ProcessLayer.Shared.Utilities;
using UXAddOn.ProcessLayer.Utilities;
using TelveVo.Create3D;

namespace UX.LanviTix.ProcessLayer.Common.General.Extensions
{
    public static class StatementExtensions
    {      
        /// <summary>
        /// Returns true exactly when the string overload yields an add-on name, which is also
        /// handed back through the out parameter.
        /// </summary>
        public static bool CheckIsDefeated(this IStatement statement, out string nameOfDisabledAddOn)
        {
            nameOfDisabledAddOn = CheckIsDefeated(statement);
            return nameOfDisabledAddOn != null;
        }

        public static string CheckIsDefeated(this IStatement statement)
        {
            object parent;

            // This check comes before the null test, so while the add-on is disabled even a null
            // statement reports the add-on's own name.
            if (!IsEnabledHelper.CheckIsEnabled())
            {
                return UXAddOn.ProcessLayer.Properties.Resources.ProcessLayerAddOnName;
            }

            if (statement == null)
            {
                return null;
            }

            // Reading ParentScope may throw a SystemException. That case is treated like a missing
            // parent, so the method returns null.
            try
            {
                parent = statement.ParentScope;
            }
            catch (SystemException)
            {
                parent = null;
            }

            if (!Utils.IsNotNullAndIsValid(parent))
            {
                return null;
            }

            var defeatable = IoC.GetAll<IDefeatablePropertyEditor>();
            if (defeatable == null)
            {
                return null;
            }

            // The first editor that both handles and defeats the parent decides the name, and
            // later editors are not consulted.
            foreach (var propertyEditor in defeatable.Cast<IDefeatablePropertyEditor>().Where( propertyEditor => propertyEditor.CanHandle(parent) &&
                                                                                                   propertyEditor.IsDefeated(parent)))
            {
                return propertyEditor.NameOfDisabledAddOn;
            }

            return null;
        }

        public static IList<IPositionStatement> GetPositionStatementsIn(this IStatement statement)
        {
            return GetPositionStatementsIn(statement, st => false);
        }

        /// <summary>
        /// The filter returns true for a scope that must not be entered. Example: a scope holding
        /// P1, a sub-scope S with P2, and P3 yields P1, P2, P3 with the default filter. If the
        /// filter returns true for S, S is skipped and the result is P1, P3. A null statement gives
        /// an empty list.
        /// </summary>
        public static IList<IPositionStatement> GetPositionStatementsIn(this IStatement statement, Func<IStatement, bool> filter)
        {
            var result = new List<IPositionStatement>();

            if (statement == null)
                return result;

            if (statement is IPositionStatement positionStatement)
            {
                result.Add(positionStatement);
            }
            else if (statement is IStatementScope scope)
            {
                foreach (var st in scope.Statements)
                {
                    if (!filter(st) && st is IStatementScope)
                    {
                        result.AddRange(GetPositionStatementsIn(st, filter));
                    }
                    else if (st is IPositionStatement posStat)
                    {
                        result.Add(posStat);
                    }
                }
            }

            return result;
        }
    }
}
