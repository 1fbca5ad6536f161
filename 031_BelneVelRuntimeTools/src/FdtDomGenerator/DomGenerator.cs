using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using BelneVel.RuntimeTools.FdtDomGenerator.Doms;
using BelneVel.RuntimeTools.FdtDomGenerator.Extensions;

namespace BelneVel.RuntimeTools.FdtDomGenerator
{
	public static class DomGenerator
	{
		public static void Run(DirectoryInfo outputDirectoryInfo)
		{
			IList<CodeDom> list = new List<CodeDom>();
			foreach (string searchPath in Extensions.Extensions.SearchPaths)
			{
				if (Directory.Exists(searchPath))
				{
					foreach (string file1 in Directory.GetFiles(searchPath, "*.xml"))
					{
						Console.Out.WriteLine("Reading DOM from " + file1);
						// Each schema file is identified by an "x-schema:" symbol built from its
						// file name.
						string symbol = "x-schema:" + Path.GetFileName(file1);
						list.Add(symbol.GetCode());
					}
				}
			}
			foreach (CodeDom codeDom in list)
			{
				var codeClass1 = codeDom.GetRootClass();
				if (codeClass1 != null)
				{
					// Derives the root class name from the DOM name, for example
					// "x-schema:FooSchema.xml" gives "FooRoot". The suffixes are removed in the
					// order .xml then Schema, and the prefix last.
					string str = codeDom.Name;
					if (str.EndsWith(".xml"))
					{
						str = str.Substring(0, str.Length - 4);
					}
					if (str.EndsWith("Schema"))
					{
						str = str.Substring(0, str.Length - 6);
					}
					if (str.StartsWith("x-schema:"))
					{
						str = str.Substring(9);
					}
					codeClass1.Symbol = str + "Root";
					codeClass1.IsRoot = true;
				}
			}
			foreach (CodeDom codeDom in list)
			{
				// This one DOM's symbol is rewritten before the output files are created.
				if (codeDom.Symbol == "BelneVel.Dtms.Common.Xml.FDTProfinetIODeviceIdentSchema")
				{
					codeDom.Symbol = "BelneVel.Dtms.Common.Xml.FDTProfinetIODeviceTypeIdentSchema";
				}
			}
			// The EtherCAT, DeviceList and LANDALIADeviceNet DOMs are merged into the
			// UserDefinedBus class before anything is written, so the merge happens ahead of file
			// creation.
			CodeClass codeClass = list.GetClass("UserDefinedBus");
			list.Merge(codeClass, "EtherCAT");
			list.Merge(codeClass, "DeviceList");
			list.Merge(codeClass, "LANDALIADeviceNet");
			foreach (CodeDom codeDom in list)
			{
				Console.Out.WriteLine("Writing DOM for " + codeDom.Name);
				CodeWriter codeWriter = new CodeWriter(codeDom.CreateFile(outputDirectoryInfo));
				codeDom.Write(codeWriter);
				// Closing the writer flushes the generated text and releases the file created for
				// this DOM.
				codeWriter.Close();
			}
		}
	}
}
