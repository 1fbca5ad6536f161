/*
 * Abstract file header base that adds a settable Comment for ICommentedItem.
 */
namespace BelneVel.Krl
{
    public abstract class FileHeaderStatementCommented : FileHeaderStatement, ICommentedItem
    {
        #region Properties (1)

        public string Comment { get; set; }

        #endregion Properties
    }
}
