/*
 * Gives KRL tooling read and write access to files by path, preferring what the user sees. Each
 * lookup first asks the EditorManager for an open editor and uses its live text. Failing that, an
 * operate system module is read from its module's stream, and anything else goes through the KRL
 * model file. Editor text is touched only inside Dispatcher.Invoke, because the editor belongs to
 * the UI thread and these methods may be called from other threads.
 */
namespace LanviTix.Programming.Editor
{
   using System.IO;
   using System.Text;

   using LanviTix.Utils;

   using BelneVel.Editors.Common;
   using BelneVel.Editors.Common.Contracts;

   using BelneVel.Krl2.Contracts;
   using BelneVel.Krl2.Interfaces;
   using BelneVel.Krl2.Io;

   using IKrlFile = BelneVel.Krl2.Io.IKrlFile;

   internal class EditorFileAccess : IFileAccess
   {
      private readonly EditorManager editorManager;

      public EditorFileAccess(EditorManager editorManager)
      {
         this.editorManager = editorManager;
      }

      /// <summary>
      /// Checks only the model, so a path known only as an open editor is not covered here.
      /// </summary>
      public bool FileExists(string path)
      {
         return editorManager.GetFile(path) != null;
      }

      public string GetText(string filePath)
      {
         LandaliaTextEditor editor = this.editorManager.GetEditor(filePath);
         if (editor != null)
         {
            return editor.Dispatcher.Invoke(() => editor.Text);
         }

         // Returns null, not an empty string, when no system module is found for the path.
         if (SystemModule.IsOperate(filePath))
         {
            return this.ReadOperate(filePath);
         }

         IKrlFile file = this.editorManager.GetFile(filePath);
         // An unknown path yields an empty string.
         return file != null ? file.GetKrl() : string.Empty;
      }

      /// <summary>
      /// Line numbers start at 1, as AvalonEdit's GetLineByNumber expects. An unknown path gives
      /// null.
      /// </summary>
      public string GetText(string filePath, int line)
      {
         LandaliaTextEditor editor = this.editorManager.GetEditor(filePath);
         if (editor != null)
         {
            // Like GetText, this reads the document through the Dispatcher.
            return editor.Dispatcher.Invoke(() => editor.Document.GetText(editor.Document.GetLineByNumber(line)));
         }

         if (SystemModule.IsOperate(filePath))
         {
            return this.ReadOperateLine(filePath, line);
         }

         IKrlFile file = this.editorManager.GetFile(filePath);
         if (file == null)
         {
            return null;
         }

         // Wraps the file text in a TextDocument only to split it into lines the same way as for
         // an open editor.
         var textDocument = new ICSharpCode.AvalonEdit.Document.TextDocument(file.GetKrl());
         return textDocument.GetText(textDocument.GetLineByNumber(line));
      }

      /// <summary>
      /// A file without an open editor is reported as writable.
      /// </summary>
      public bool IsReadonly(string filePath)
      {
         LandaliaTextEditor editor = this.editorManager.GetEditor(filePath);
         return editor != null && editor.IsReadOnly;
      }

      /// <summary>
      /// A path with neither an editor nor a model file is silently ignored.
      /// </summary>
      public void SetText(string path, string text)
      {
         LandaliaTextEditor editor = this.editorManager.GetEditor(path);
         if (editor != null)
         {
            editor.Dispatcher.Invoke(() => editor.Text = text);
            return;
         }

         IKrlFile file = this.editorManager.GetFile(path);
         if (file == null)
         {
            return;
         }

         file.SetKrl(text);
      }

      public Stream OpenRead(string filePath)
      {
         LandaliaTextEditor editor = this.editorManager.GetEditor(filePath);
         if (editor != null)
         {
            // Returns a UTF-8 snapshot of the editor text, so later edits do not change the
            // stream.
            return editor.Dispatcher.Invoke(() => new MemoryStream(Encoding.UTF8.GetBytes(editor.Text)));
         }

         if (SystemModule.IsOperate(filePath))
         {
            // Operate files are not offered as a stream here.
            return null;
         }

         return this.editorManager.GetFile(filePath)?.OpenRead();
      }

      private string ReadOperate(string filePath)
      {
         IKrlModule singleFileModule = this.editorManager.KrlModelManager.GetModule(filePath);
         string text;
         if (singleFileModule?.SystemModule != null)
         {
            using (var reader = new StreamReader(singleFileModule.SystemModule.OpenRead()))
            {
               text = reader.ReadToEnd();
            }
         }
         else
         {
            return null;
         }

         return text;
      }

      private string ReadOperateLine(string filePath, int line)
      {
         IKrlModule singleFileModule = this.editorManager.KrlModelManager.GetModule(filePath);
         string text;
         if (singleFileModule?.SystemModule != null)
         {
            using (var reader = new StreamReader(singleFileModule.SystemModule.OpenRead()))
            {
               int l = 0;
               do
               {
                  l++;
                  text = reader.ReadLine();
               }
               while (line != l && text != null);
            }
         }
         else
         {
            return null;
         }

         return text;
      }
   }
}
