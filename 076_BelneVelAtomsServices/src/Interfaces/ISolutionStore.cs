namespace BelneVel.AtomsServices.Interfaces
{
    using System;
    using System.ComponentModel;

    /// <summary>
    /// Provides methods and triggers events that are raised before and after opening or saving of a 
    /// solution.
    /// </summary>
    public interface ISolutionStore
    {
        #region Events

        /// <summary>
        /// Occurs when a solution is about to be closed.
        /// </summary>
        event EventHandler<CancelEventArgs> SolutionClosing;

        /// <summary>
        /// Occurs when a solution was closed.
        /// </summary>
        event EventHandler<EventArgs> SolutionClosed;

        /// <summary>
        /// Occurs when a solution is about to be created.
        /// </summary>
        event EventHandler<CancelEventArgs> SolutionCreating;

        /// <summary>
        /// Occurs when a solution is about to be opened.
        /// </summary>
        event EventHandler<CancelEventArgs> SolutionOpening;

        /// <summary>
        /// Occurs when a solution was successfully opened.
        /// </summary>
        event EventHandler<EventArgs> SolutionOpened;

        /// <summary>
        /// Occurs when a solution is about to be saved.
        /// </summary>
        event EventHandler<CancelEventArgs> SolutionSaving;

        /// <summary>
        /// Occurs when a solution was successfully saved.
        /// </summary>
        event EventHandler<EventArgs> SolutionSaved;

        #endregion

        #region Properties

        /// <summary>
        /// Returns the current connection string of an <see cref="ISolutionStore"/>.
        /// </summary>
        string ConnectionString { get; }
        
        /// <summary>
        /// Gets or sets the description of the current open solution.
        /// </summary>
        string Description { get; set; }

        /// <summary>
        /// Gets or sets the display name of the current open solution.
        /// </summary>
        string DisplayName { get; set; }

        /// <summary>
        /// Gets an indication if a solutions is dirty or not.
        /// </summary>
        bool IsDirty { get; set; }

        /// <summary>
        /// Gets an indication whether or not a solution is open.
        /// </summary>
        bool IsOpen { get; }

        /// <summary>
        /// A value indicating whether or not a solution is currently being saved.
        /// </summary>
        bool IsSaving { get; }

        /// <summary>
        /// Gets the name of the current open solution.
        /// This name correspondents to the name of the data store.
        /// (Filename without extension)
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets an indicator, whether or not the store is read only.
        /// </summary>
        bool ReadOnly { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Closes the current open solution.
        /// </summary>
        /// <exception cref="InvalidOperationException">
        /// No solution is currently open.
        /// </exception>
        void Close();

        /// <summary>
        /// Creates a new solution, based on the given connection string.
        /// </summary>
        /// <param name="connectionString">Connection string of the new solution.</param>
        /// <exception cref="InvalidOperationException">
        /// There is a solution which is currently open.
        /// </exception>
        /// <exception cref="ArgumentNullException">
        /// If <paramref name="connectionString"/> is <code>null</code>.
        /// </exception>
        void New(string connectionString);

        /// <summary>
        /// Opens the solution specified by the given connection string.
        /// </summary>
        /// <param name="connectionString">
        /// Connection string of the solution to open.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// If <paramref name="connectionString"/> is <code>null</code>.
        /// </exception>
        /// <exception cref="InvalidOperationException">
        /// <list type="bullet">
        /// <item><description>
        /// There is a solution currently open.
        /// </description></item>
        /// <item><description>
        /// The data store cannot be found.
        /// </description></item>
        /// <item><description>
        /// The specified data store is already locked (open) by another process.
        /// </description></item>
        /// <item><description>
        /// The data store is currently locked by an external tool.
        /// </description></item>
        /// </list>
        /// </exception>
        void Open(string connectionString);

        /// <summary>
        /// Saves the current open solution at the original location.
        /// </summary>
        /// <exception cref="InvalidOperationException">
        /// No solution is currently open.
        /// </exception>
        void Save();

        /// <summary>
        /// Saves the current open solution at the given location.
        /// </summary>
        /// <param name="connectionString">New connection string.</param>
        /// <exception cref="InvalidOperationException">
        /// No solution is currently open.
        /// </exception>
        /// <exception cref="ArgumentNullException">
        /// If <paramref name="connectionString"/> is <code>null</code>.
        /// </exception>
        void SaveAs(string connectionString);

        #endregion
    }
}
