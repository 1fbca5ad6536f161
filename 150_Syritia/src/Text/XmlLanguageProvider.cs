/*
 * Serves XML documents in the text editor: the provider returns itself as the IEditorProvider and
 * checks well-formedness by reading the whole text with XmlTextReader. The first parse error is
 * marked in the editor. It offers no completion items or parameter info. The factory creates a new
 * provider on every request, whatever the document type.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;

using Syritia.Components;

namespace Syritia.Text
{
	/// <summary>
	/// Language provider for XML documents.
	/// </summary>
	internal class XmlLanguageProvider : IServiceProvider, IEditorProvider
	{
		/// <summary>
		/// Assigned by Init. ParseText relies on it, so Init must run before a syntax check.
		/// </summary>
		private ITextEditor textEditor = null;

		/// <summary>
		/// Initializes a new instance of the <see cref="XmlLanguageProvider"/> class.
		/// </summary>
		public XmlLanguageProvider()
		{
		}

		#region IServiceProvider members

		public object GetService(System.Type serviceType)
		{
			// Only IEditorProvider is served; any other type gets null.
			if (serviceType == typeof(IEditorProvider))
				return this;
			return null;
		}

		#endregion

		#region IEditorProviderService members
		public void Init(IServiceProvider textEditor)
		{
			if (textEditor == null)
				throw new ArgumentNullException("textEditor");
			// The given provider must supply an ITextEditor, because the next line subscribes to
			// it without a null check.
			this.textEditor = textEditor.GetService(typeof(ITextEditor)) as ITextEditor;

			this.textEditor.TextChanged +=new EventHandler(textEditor_TextChanged);
		}
        
		#endregion
		
		// event handlers

		private void textEditor_TextChanged(object sender, EventArgs e)
		{
		}

		public string LanguageConfigurationFilename
		{
			get
			{
				// The language configuration is read from "xml.xml" in the application's startup
				// directory.
				return Path.Combine(Application.StartupPath, "xml.xml");
			}
		}

		public string LanguageName
		{
			get
			{
				return "MyXML";
			}
		}

		#region IEditorProvider Members

		/// <summary>
		/// Always returns an empty collection.
		/// </summary>
		public ContextChoiceItemCollection GetContextChoiceItems(int line, int column, string currentWord, string trigger)
		{
			ContextChoiceItemCollection result = new ContextChoiceItemCollection();
			return result;
		}

		public ParameterInfoCollection GetParameterInfos(int line, int column, string currentWord, string trigger, out string parameterSeparator)
		{
			ParameterInfoCollection infos = new ParameterInfoCollection();

			// No parameter infos are produced, so the separator is empty.
			parameterSeparator = string.Empty;

			return infos;
		}

		public void PerformSyntaxCheck()
		{
			ParseText();
		}

		#endregion

		private void ParseText()
		{
			// Old marks are cleared first, so only the result of this check stays visible.
			textEditor.ClearTextMarks();

			StringReader sr = null;
			XmlTextReader reader = null;
			try 
			{
				sr = new StringReader( textEditor.Text );
				reader = new XmlTextReader( sr );
				// With no resolver, external DTDs and entities are not fetched.
				reader.XmlResolver = null;

				// Reading to the end is the whole check. The reader throws at the first error, so
				// at most one mark is set.
				while( reader.Read() )
				{					
				}
			}
			catch(XmlException e)
			{
				// Errors without a line or column position are not marked. The mark spans a single
				// column.
				if(e.LineNumber != 0 && e.LinePosition != 0)
					textEditor.MarkText("Error", e.Message, e.LineNumber, e.LinePosition, e.LinePosition);
			}
			finally 
			{
				// Closing the XmlTextReader also closes the StringReader it reads from, so the
				// StringReader is closed directly only when the XmlTextReader was never created.
				if( reader != null )
					reader.Close();
				else if( sr != null )
					sr.Close(); 
			}
		}
	}

	/// <summary>
	/// Factory for XML language providers.
	/// </summary>
	public class XmlLanguageProviderFactory : SyritiaComponent, ILanguageProvider
	{
		public XmlLanguageProviderFactory()
		{
		}

		#region ILanguageProvider members

		public IServiceProvider CreateLanguageProvider(string documentType)
		{
			// The document type is ignored.
			return new XmlLanguageProvider();
		}

		#endregion
	}
}
