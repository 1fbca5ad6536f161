using System.Collections.Generic;
using JetBrains.Annotations;
using BelneVel.TransformationService;

namespace BelneVel.CodeGeneration
{
    /// <summary>
    /// Interface to isolate te plugin of the model.
    /// </summary>
    public interface IPlatformModel : System.Collections.IEnumerable
    {
        /// <summary>
        /// Add new Transformation Result to Model.
        /// </summary>
        /// <param name="buildResults">New Transformation Result.</param>
        void AddBuildResults([NotNull] IEnumerable<IBuildResult> buildResults);

        /// <summary>
        /// Gets buildResults to model.
        /// </summary>
        /// <returns>Collection of Transformation Result.</returns>
        IEnumerable<IBuildResult> BuildResults { get; }
        
        /// <summary>
        /// Adds a new Element to Model.
        /// </summary>
        /// <typeparam name="T">General Element.</typeparam>
        /// <param name="item">New Element to model.</param>
        void Add<T>(T item) where T : class;
        
        /// <summary>
        /// Adds a new Element to Model and creates the empty Element.
        /// </summary>
        /// <typeparam name="T">General Element.</typeparam>
        /// <returns>New Element.</returns>
        T AddNew<T>() where T : class, new();

        /// <summary>
        /// Adds a newly created Element to Model with Key.
        /// </summary>
        /// <typeparam name="T">General Element.</typeparam>
        /// <param name="key">Key of the Element.</param>
        /// <returns>New Element.</returns>
        T AddNewWithKey<T>([NotNull] object key) where T : class, new();

        /// <summary>
        /// Gets element with key from Model.
        /// </summary>
        /// <typeparam name="T">General Element.</typeparam>
        /// <param name="key">Key of the Element.</param>
        /// <returns>Returns Element for given Key.</returns>
        T GetItemForKey<T>([NotNull] object key) where T : class;

        /// <summary>
        /// Gets the number of elements stored in the model
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Gets  or sets  project independent information which could be used in transformer.
        /// </summary>
        ITransformationProfile Profile { get; set; }

        /// <summary>
        /// Gets  The Symbols which are used in the transformation.
        /// </summary>
        ISymbolTable Symbols { [NotNull] get; }

        /// <summary>
        /// Gets The TransformationParameters which are used in transformation.
        /// </summary>
        ITransformationParameters TransformationParameters { [NotNull] get; }
    }
}
