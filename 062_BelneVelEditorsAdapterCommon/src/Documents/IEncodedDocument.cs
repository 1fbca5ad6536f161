/*
 * Lets a document's text encoding be read and replaced.
 */
using System.Text;

namespace BelneVel.EditorsAdapter.Common.Documents
{
  public interface IEncodedDocument
  {
    Encoding Encoding { get; set; }
  }
}
