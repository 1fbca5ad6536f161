namespace BelneVel.KrcOnline.UI.Controls.IPAddressControl
{
    #region Using Directives

    using System;
    using System.Windows.Forms;

    #endregion

    #region Custom Event Classes

    /// <summary>
    /// This class is used to pass parameters when the FieldChanged event is raised.
    /// </summary>
    public class FieldChangedEventArgs : EventArgs
    {
        #region Private Variables
        /// <summary>
        /// Whoever raises the event sets both values. If they are not set, FieldIndex reads 0 and
        /// Text reads null.
        /// </summary>
        private int _fieldIndex;
        private string _text;
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets or sets the index to the field that has changed.
        /// </summary>
        public int FieldIndex
        {
            get { return _fieldIndex; }
            set { _fieldIndex = value; }
        }

        /// <summary>
        /// Gets or sets the current value of the field that has changed.
        /// </summary>
        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }
        #endregion
    }

    /// <summary>
    /// This class is used to pass parameters when the CedeFocus event is raised.
    /// </summary>
    internal class CedeFocusEventArgs : EventArgs
    {
        #region Private Variables
        /// <summary>
        /// Enum fields that are not set read as their zero value, so a handler cannot tell an unset
        /// Action, Direction or Selection from the member equal to zero.
        /// </summary>
        private int _fieldIndex;
        private Action _action;
        private Direction _direction;
        private Selection _selection;
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets or sets the index of the field from which the focus is ceded.
        /// </summary>
        public int FieldIndex
        {
            get { return _fieldIndex; }
            set { _fieldIndex = value; }
        }

        /// <summary>
        /// Gets or sets the Action that caused this event to be raised.
        /// </summary>
        public Action Action
        {
            // All values stay settable after construction, so one handler can change them before
            // later handlers of the same event read them.
            get { return _action; }
            set { _action = value; }
        }

        /// <summary>
        /// Gets or sets the Direction that focus should be ceded in the next control.
        /// </summary>
        public Direction Direction
        {
            get { return _direction; }
            set { _direction = value; }
        }

        /// <summary>
        /// Gets or sets the Selection that indicates which must be performed on the next control, if the next control is a field.
        /// </summary>
        public Selection Selection
        {
            get { return _selection; }
            set { _selection = value; }
        }
        #endregion
    }

    /// <summary>
    /// This class is used to pass parameters when the TextChanged event is raised.
    /// </summary>
    class TextChangedEventArgs : EventArgs
    {
        #region Private Variables
        /// <summary>
        /// This has the same shape as FieldChangedEventArgs but is internal. Text is null until
        /// assigned.
        /// </summary>
        private int _fieldIndex;
        private string _text;
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the index of the field whose Text property has changed.
        /// </summary>
        public int FieldIndex
        {
            get { return _fieldIndex; }
            set { _fieldIndex = value; }
        }

        /// <summary>
        /// Gets or sets the new Text property of the specified field.
        /// </summary>
        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }
        #endregion
    }
    #endregion
}
