/*
 * Gives typed access to a controller configuration document. Single sections are found as the
 * first matching element anywhere in the document, and parameter lists gather every matching
 * element in document order. Each property builds its wrapper on first read and caches it in a
 * field.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Landalia.MachineConfig.Files.AxisFile;
using Landalia.MachineConfig.Io;

namespace Landalia.MachineConfig.Files.CtrlFile
{
	public class NGCtrlFile : XmlMadaFile
	{
		#region Constructor

		public NGCtrlFile(IFileInfo fileInfo) : base(fileInfo)
		{
		}

		#endregion

		#region Attributes

		private Controller controller;
		private DefaultController defaultController;
		private IList<GlobalParameter> globalParameters;
		private Machine machine;
		private IList<Parameter> parameters;

		#endregion

		#region Properties

		public Controller Controller
		{
			get
			{
				// A missing Controller element leaves the field null, so the search runs again on
				// the next read; the same holds for DefaultController and Machine.
				if (controller == null)
				{
					var element = this.Document.Descendants("Controller").FirstOrDefault();
					if (element != null)
					{
						controller = new Controller(element);
					}
				}

				return controller;
			}
		}

		public DefaultController DefaultController
		{
			get
			{
				if (defaultController == null)
				{
					var element = this.Document.Descendants("DefaultController").FirstOrDefault();
					if (element != null)
					{
						defaultController = new DefaultController(element);
					}
				}

				return defaultController;
			}
		}

		public IList<GlobalParameter> GlobalParameters
		{
			get
			{
				if (globalParameters == null)
				{
					// The list is created before the null check, so a null Document caches an
					// empty list that later reads return as well.
					globalParameters = new List<GlobalParameter>();
					if (Document != null)
					{
						foreach (var elm in Document.Descendants("GlobalParameter"))
						{
							if (elm != null)
							{
								var gp = new GlobalParameter(elm);
								globalParameters.Add(gp);
							}
						}
					}
				}

				return globalParameters;
			}
		}

		public Machine Machine
		{
			get
			{
				if (machine == null)
				{
					var element = this.Document.Descendants("Machine").FirstOrDefault();
					if (element != null)
					{
						machine = new Machine(element);
					}
				}

				return machine;
			}
		}

		public IList<Parameter> Parameters
		{
			get
			{
				if (parameters == null)
				{
					parameters = new List<Parameter>();
					if (Document != null)
					{
						// Descendants matches names exactly, so GlobalParameter elements are not
						// picked up here; a document with three Parameter elements yields three
						// wrappers in document order.
						foreach (var e in Document.Descendants("Parameter"))
						{
							if (e != null)
							{
								var p = new Parameter(e);
								parameters.Add(p);
							}
						}
					}
				}

				return parameters;
			}
		}

		#endregion
	}
}
