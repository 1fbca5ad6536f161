using System.Collections.Generic;
using System.ComponentModel;

namespace BelneVel.AtomsServicesInterfaces.CollisionDetection
{
    /// <summary>
    /// Holds the collision queries, runs the checks and exposes which queries found a collision.
    /// </summary>
    public interface ICollisionDetectionService
    {
        /// <summary>
        /// Gets a value indicating whether the collision detection is active.
        /// </summary>
        bool Active { get; }

        /// <summary>
        /// Gets the defined collision queries.
        /// </summary>
        /// <value>The defined queries.</value>
        List<ICollisionQuery> DefinedQueries { get; }

        /// <summary>
        /// Gets the collision queries defined by the user.
        /// </summary>
        BindingList<ICollisionQuery> UserDefinedQueries { get; }

        /// <summary>
        /// Gets the collided queries.
        /// </summary>
        /// <value>The collided queries.</value>
        List<ICollisionQuery> CollidedQueries { get; }

        /// <summary>
        /// Gets the collision queries defined by the user on which a collision was detected.
        /// </summary>
        /// <value>The collided queries.</value>
        BindingList<ICollisionQuery> UserCollidedQueries { get; }

        /// <summary>
        /// Gets a value that indicates whether a collision has been found by any query.
        /// </summary>
        /// <value><c>true</c> if a collision was found; otherwise, <c>false</c>.</value>
        bool CollisionsFound { get; }

        /// <summary>
        /// Creates a query.
        /// </summary>
        /// <returns>A new, empty collision check query.</returns>
        ICollisionQuery CreateQuery(CollisionQueryProvider provider);

        /// <summary>
        /// Removes a collision query.
        /// </summary>
        /// <param name="index">Index of the query to remove.</param>
        void RemoveQuery(int index);

        /// <summary>
        /// Removes a collision query.
        /// </summary>
        /// <param name="query">The collision query to remove.</param>
        void RemoveQuery(ICollisionQuery query);

        /// <summary>
        /// Gets a collision query.
        /// </summary>
        /// <param name="index">Index of the collision query.</param>
        /// <returns>The collision query.</returns>
        ICollisionQuery GetQuery(int index);

        /// <summary>
        /// Runs a collision check and updates all queries.
        /// </summary>
        void Update();
    }
}
