namespace BelneVel.MadaConfig.CodeGeneration.PlausibilityCheck
{
    using System.Collections;
    using System.Collections.Generic;

    using BelneVel.CoreUtil.Logging;
    using BelneVel.MadaConfig.CodeGeneration.Interfaces;

    /// <summary>
    ///     Plausibility Check Result
    /// </summary>
    public class PlausibilityCheckResult : IPlausibilityCheckResult
    {
        #region Fields

        /// <summary>
        ///     error list
        /// </summary>
        private readonly List<IPlausibilityCheckResult> errorList = new List<IPlausibilityCheckResult>();

        /// <summary>
        ///     list of sub results
        /// </summary>
        private readonly List<IPlausibilityCheckResult> internalList = new List<IPlausibilityCheckResult>();

        /// <summary>
        /// The has unresolved errors
        /// </summary>
        private bool hasUnresolvedErrors;

        /// <summary>
        ///     The message written to the log.
        /// </summary>
        private string message;

        /// <summary>
        ///     This variable replaces the placeholders in the string built with ToString() method.
        /// </summary>
        private object[] parameters;
        #endregion

        #region Constructors and Destructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="PlausibilityCheckResult" /> class.
        /// </summary>
        public PlausibilityCheckResult()
        {
            this.HasErrors = false;
            this.HasUnresolvedErrors = false;
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets a value indicating whether this instance has at least one error.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has errors; otherwise, <c>false</c>.
        /// </value>
        public bool HasErrors { get; set; }

        /// <summary>
        ///     Gets or sets a value indicating whether the result has unresolved errors
        /// </summary>
        public bool HasUnresolvedErrors
        {
            get
            {
                return this.hasUnresolvedErrors;
            }

            set
            {
                this.hasUnresolvedErrors = value;
                // Setting this to true also sets HasErrors, but setting it to false leaves
                // HasErrors as it is, so an unresolved error always counts as an error.
                this.HasErrors |= value;
            }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether [has sub results].
        /// </summary>
        /// <value>
        ///     <c>true</c> if [has sub results]; otherwise, <c>false</c>.
        /// </value>
        public bool HasSubResults { get; set; }

        /// <summary>
        /// Gets or sets the name of the result.
        /// </summary>
        /// <value>
        /// The name of the result.
        /// </value>
        public string ResultName { get; set; }

        #endregion

        /// <summary>
        /// Returns an enumerator that iterates through this specified instance.
        /// </summary>
        /// <returns>
        ///     An enumerator for this specified instance.
        /// </returns>
        public IEnumerator<IPlausibilityCheckResult> GetEnumerator()
        {
            return this.internalList.GetEnumerator();
        }

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>
        /// An <see cref="T:System.Collections.IEnumerator"/> object that can be used to iterate through the collection.
        ///     </returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        /// <summary>
        /// Adds an item to this instance.
        /// </summary>
        /// <param name="item">
        /// The item.
        /// </param>
        public void Add(IPlausibilityCheckResult item)
        {
            this.internalList.Add(item);

            // The error flags only ever move from false to true. Clear, Remove and the indexer
            // setter do not recompute them, so they can still report errors from sub-results that
            // are gone.
            this.HasErrors |= item.HasErrors;
            this.HasUnresolvedErrors |= item.HasUnresolvedErrors;
            // Once set, this stays true even after Clear, which makes WriteLog walk an empty list
            // and skip this result's own message.
            this.HasSubResults = true;
        }

        /// <summary>
        /// Clears this instance.
        /// </summary>
        public void Clear()
        {
            this.internalList.Clear();
        }

        /// <summary>
        /// Determines whether [contains] [the specified item].
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>
        ///     <c>true</c> if [contains] [the specified item]; otherwise, <c>false</c>.
        /// </returns>
        public bool Contains(IPlausibilityCheckResult item)
        {
            return this.internalList.Contains(item);
        }

        /// <summary>
        /// Copies to.
        /// </summary>
        /// <param name="array">The array.</param>
        /// <param name="arrayIndex">Index of the array.</param>
        public void CopyTo(IPlausibilityCheckResult[] array, int arrayIndex)
        {
            this.internalList.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Removes the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>
        /// Returns a value indicating whether the specified item could be removed.
        /// </returns>
        public bool Remove(IPlausibilityCheckResult item)
        {
            return this.internalList.Remove(item);
        }

        /// <summary>
        /// Indexes the of.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>
        /// The found index.
        /// </returns>
        public int IndexOf(IPlausibilityCheckResult item)
        {
            return this.internalList.IndexOf(item);
        }

        /// <summary>
        /// Inserts the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="item">The item.</param>
        public void Insert(int index, IPlausibilityCheckResult item)
        {
            this.internalList.Insert(index, item);
        }

        /// <summary>
        /// Removes at.
        /// </summary>
        /// <param name="index">The index.</param>
        public void RemoveAt(int index)
        {
            this.internalList.RemoveAt(index);
        }

        /// <summary>
        /// Gets a total count.
        /// </summary>
        public int Count
        {
            get
            {
                return this.internalList.Count;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is read only.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is read only; otherwise, <c>false</c>.
        /// </value>
        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets or sets the item of the specified item.
        /// </summary>
        /// <param name="index">
        /// The index.
        /// </param>
        /// <returns>
        ///     The found PC result.
        /// </returns>
        public IPlausibilityCheckResult this[int index]
        {
            get
            {
                return this.internalList[index];
            }

            set
            {
                this.internalList[index] = value;
            }
        }

        /// <summary>
        /// Sets the message.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="parameters">The parameters.</param>
        public void SetMessage(string message, params object[] parameters)
        {
            this.message = message;
            this.parameters = parameters;

            // The result name is appended as the last format argument, so a message with two
            // parameters can refer to the name as {2}. Because of this, ResultName has to be set
            // before SetMessage is called, and a null parameters array would fail on Length.
            this.parameters = new object[parameters.Length + 1];
            parameters.CopyTo(this.parameters, 0);
            this.parameters[this.parameters.Length - 1] = this.ResultName;
        }

        /// <summary>
        /// Writes the log.
        /// </summary>
        /// <param name="messageLogger">The message logger.</param>
        public void WriteLog(IMessageLogger messageLogger)
        {
            // A result that holds sub-results only logs them, recursively, and never its own
            // message.
            if (this.HasSubResults)
            {
                foreach (IPlausibilityCheckResult result in this.internalList)
                {
                    result.WriteLog(messageLogger);
                }
            }
            else if (!string.IsNullOrEmpty(this.message))
            {
                // The severity follows the flags: an unresolved error is logged as an error, a
                // resolved error as a warning, and anything else as info.
                if (this.hasUnresolvedErrors)
                {
                    messageLogger.AddError(this.message, this.parameters);
                }
                else if (this.HasErrors)
                {
                    messageLogger.AddWarning(this.message, this.parameters);
                }
                else
                {
                    messageLogger.AddInfo(this.message, this.parameters);
                }
            }
        }
    }
}
