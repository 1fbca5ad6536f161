using System.Runtime.CompilerServices;
using LanviTix.ProgrammingCore.Statements;
using TelveVo.Create3D;

namespace LanviTix.Programming.Statements
{
    /// <summary>
    /// The property accessors this statement's properties call with their value only: the property
    /// is the one named like the calling member (see <see cref="StatementExtensions"/>).
    /// </summary>
    public abstract partial class SetToolBaseDataStatementBase
    {
        /// <summary>Gets or sets the statement's comment.</summary>
        public string Comment
        {
            get => this.GetComment();
            set => this.SetComment(value);
        }

        private T GetPropertyValue<T>(T defaultValue, [CallerMemberName] string name = null) => StatementExtensions.GetPropertyValue(this, name, defaultValue);

        private IProperty SetPropertyValue<T>(T value, [CallerMemberName] string name = null) => StatementExtensions.SetPropertyValue(this, name, value);

        private T GetEnumPropertyValue<T>(T defaultValue, [CallerMemberName] string name = null) => StatementExtensions.GetEnumPropertyValue(this, name, defaultValue);

        private IProperty SetEnumPropertyValue<T>(T value, [CallerMemberName] string name = null) => StatementExtensions.SetEnumPropertyValue(this, name, value);
    }
}
