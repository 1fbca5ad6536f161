using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Statements
{
    /// <summary>
    /// The comment and property helpers of the statement, for derived statements that call them as their own
    /// members (see <see cref="StatementExtensions"/>).
    /// </summary>
    public abstract partial class LanviTixPositionStatement
    {
        /// <summary>Creates the statement's "Comment" property (kept when it exists).</summary>
        protected IProperty CreateComment() => StatementExtensions.CreateComment(this);

        /// <summary>Creates a further comment property of the given name (kept when it exists).</summary>
        protected IProperty CreateComment(string commentName) => StatementExtensions.CreateComment(this, commentName);

        /// <summary>Gets the statement's "Comment" property.</summary>
        protected IProperty GetCommentProperty() => StatementExtensions.GetCommentProperty(this);

        /// <summary>Gets the comment property of the given name.</summary>
        protected IProperty GetCommentProperty(string commentName) => StatementExtensions.GetCommentProperty(this, commentName);

        /// <summary>Creates a property with a value (kept when it exists).</summary>
        protected IProperty CreateProperty<T>(string name, T value) => StatementExtensions.CreateProperty(this, name, value);

        /// <summary>Creates a property of the given type (kept when it exists).</summary>
        protected IProperty CreateProperty<T>(string name) => StatementExtensions.CreateProperty<T>(this, name);

        /// <summary>Sets the statement's point; the old point is deleted.</summary>
        public void SetPoint(IPositionFrame position) => SetPoint(position, true);

        /// <summary>Sets the statement's help point (of a circle); the old one is deleted.</summary>
        public void SetHelpPoint(IPositionFrame position) => SetHelpPoint(position, true);
    }
}
