/*
 * Turns one built-in KRL base type into a completion entry. The entry shows the type's KRL
 * spelling as its text and description, uses "DataType.<type>" as its usage key, and picks an icon
 * by kind of type.
 */
namespace BelneVel.Editors.Krl.CompletionData
{
    using System;
    using System.Windows.Media;

    using ICSharpCode.AvalonEdit;
    using ICSharpCode.AvalonEdit.Editing;

    using BelneVel.Editors.Common.CodeCompletion;
    using BelneVel.Editors.Properties;
    using BelneVel.Krl2.Contracts;
    using BelneVel.Krl2.ObjectModel;

    using CoreUtil;

    public sealed class BaseDataTypeCompletionData : CompletionData
    {
        #region Fields

        private readonly BaseTypeEnum typeEnum;

        private readonly string typeString;

        #endregion

        #region Constructors and Destructors

        public BaseDataTypeCompletionData(BaseDataType type)
        {
            this.UsageName = $"DataType.{type}";
            // The KRL spelling is stored once and used for Content, Description and Text.
            this.typeString = type.ToKrl();
            this.typeEnum = type.Type;
        }

        #endregion

        #region Public Properties

        public override object Content =>  this.typeString;

        public override object Description => this.typeString;

        public override ImageSource Image
        {
            get
            {
                // Structured and position types get the object icon and scalar types get the
                // simple-type icon. Unknown and E6Pos_Base_PosRedu have no icon, and any enum
                // value not listed here throws.
                switch (this.typeEnum)
                {
                    case BaseTypeEnum.Custom:
                    case BaseTypeEnum.Enum:
                    case BaseTypeEnum.Frame:
                    case BaseTypeEnum.E6Pos:
                    case BaseTypeEnum.E6Axis:
                    case BaseTypeEnum.Pos:
                    case BaseTypeEnum.Axis:
                        return Resources.Object.ToBitmapSource();
                    case BaseTypeEnum.Bool:
                    case BaseTypeEnum.Char:
                    case BaseTypeEnum.Int:
                    case BaseTypeEnum.Real:
                    case BaseTypeEnum.Status:
                    case BaseTypeEnum.Turn:
                        return Resources.SimpleType.ToBitmapSource();
                    case BaseTypeEnum.Unknown:
                    case BaseTypeEnum.E6Pos_Base_PosRedu:
                        return null;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        public override string Text => this.typeString;

        #endregion
    }
}
