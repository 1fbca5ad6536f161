/*
 * Extension methods that change the global or const modifier of a declaration. They work on the
 * result of Clone, not on the argument, and return that changed object. Each one casts the clone
 * to DeclarationWithModifiers. If Clone returns some other type, the cast throws
 * InvalidCastException.
 */
using System;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Contracts
{
    public static class CloningExtension
    {
        #region Public Methods and Operators

        /// <summary>
        /// A null declaration throws ArgumentNullException. Passing false asks the clone to drop
        /// the global modifier instead of adding it.
        /// </summary>
        public static IKrlDeclarationWithModifiers MakeGlobal([NotNull] this IKrlDeclarationWithModifiers declarationWithModifiers, bool value)
        {
            if (declarationWithModifiers == null) throw new ArgumentNullException(nameof(declarationWithModifiers));
            var clone = (DeclarationWithModifiers)declarationWithModifiers.Clone();
            clone.MakeGlobal(value);
            return clone;
        }

        /// <summary>
        /// Same flow as MakeGlobal, but it toggles the constant modifier through MakeConstant.
        /// </summary>
        public static IKrlDeclarationWithModifiers MakeConst([NotNull] this IKrlDeclarationWithModifiers declarationWithModifiers, bool value)
        {
            if (declarationWithModifiers == null) throw new ArgumentNullException(nameof(declarationWithModifiers));
            var clone = (DeclarationWithModifiers)declarationWithModifiers.Clone();
            clone.MakeConstant(value);
            return clone;
        }

        #endregion
    }
}
