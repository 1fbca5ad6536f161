using System;
using System.Collections.Generic;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Editors.Krl
{
    /// <summary>
    /// Accesses the selected statements within the <see cref="IKrlContext"/>.
    /// </summary>
    public interface ISelectedStatements
    {
        /// <summary>
        /// Check the members of the selection ob a similar kind of expression.
        /// </summary>
        /// <typeparam name="T">Type parameter.</typeparam>
        /// <param name="condition">Condition.</param>
        bool Contains<T>(Predicate<T> condition) where T : IKrlStatement;

        /// <summary>
        /// Check the members of the selection ob a similar kind of expression.
        /// </summary>
        /// <typeparam name="T">Type parameter.</typeparam>
        bool Contains<T>() where T : IKrlStatement;

        /// <summary>
        /// return the first element of the selection if there is some otherwise it returns null. The selection
        /// does need to contain elements of type T but don't need to.
        /// </summary>
        /// <typeparam name="T">Type parameter.</typeparam>
        T GetFirst<T>() where T : IKrlStatement;

        /// <summary>
        /// return the first element of the selection if there is some otherwise it returns null. The selection
        /// does need to contain elements of type T but don't need to.
        /// </summary>
        /// <typeparam name="T">Type parameter.</typeparam>
        T GetFirst<T>(Predicate<T> condition) where T : IKrlStatement;

        /// <summary>
        /// The method does switch cases check internaly, so if they are just different types they 
        /// are only seen by their shared interface and there is no need to check this yourself.
        /// </summary>
        /// <typeparam name="T">The type parameter.</typeparam>
        /// <param name="statements">The statements that could be casted into the expected type.</param>
        bool TryGet<T>(out IList<T> statements) where T : IKrlStatement;

        /// <summary>
        /// The method does switch cases check internaly, so if they are just different types they 
        /// are only seen by their shared interface and there is no need to check this yourself.
        /// </summary>
        /// <typeparam name="T">The type parameter.</typeparam>
        /// <param name="statements">The statements that could be casted into the expected type.</param>
        bool TryGet<T>(Predicate<T> condition, out IList<T> statements) where T : IKrlStatement;
        
        /// <summary>
        /// All selected statements of type T; may be empty.
        /// </summary>
        IList<T> GetAll<T>() where T : IKrlStatement;

        /// <summary>
        /// Only the statements of type T that match the condition.
        /// </summary>
        IList<T> GetAll<T>(Predicate<T> condition) where T : IKrlStatement;
    }
}
