/*
 * Internal grid column kinds: image, combo box, text and regex text.
 */
namespace BelneVel.Dtms.Profinet.UserInterface
{
    enum ColumnType
    {
        ImageColumn,
        ComboBoxColumn,
        TextColumn,
        RegexTextColumn
    }

}
