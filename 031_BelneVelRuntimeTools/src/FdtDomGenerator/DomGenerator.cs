/*
 * Reads every *.xml schema file found in the existing search paths into a list of code DOMs, then
 * names each DOM's root class, renames one Profinet symbol and merges three DOMs into
 * UserDefinedBus. Only after that does it write each DOM to its own file in the output directory.
 */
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
			IList<CodeDom> codeDoms = new List<CodeDom>();
			foreach (string searchPath in Extensions.Extensions.SearchPaths)
			{
				if (Directory.Exists(searchPath))
				{
					foreach (string schemaFile in Directory.GetFiles(searchPath, "*.xml"))
					{
						Console.Out.WriteLine("Reading DOM from " + schemaFile);
						// A file named FooSchema.xml gets the symbol x-schema:FooSchema.xml.
						string symbol = "x-schema:" + Path.GetFileName(schemaFile);
						codeDoms.Add(symbol.GetCode());
					}
				}
			}
			foreach (CodeDom codeDom in codeDoms)
			{
				var rootClass = codeDom.GetRootClass();
				if (rootClass != null)
				{
					// The trims run in this order: .xml, then Schema, then the prefix. For
					// example, x-schema:FooSchema.xml becomes x-schema:FooSchema, then
					// x-schema:Foo, then Foo, and the symbol is FooRoot; testing Schema before
					// .xml would miss it.
					string rootName = codeDom.Name;
					if (rootName.EndsWith(".xml"))
					{
						rootName = rootName.Substring(0, rootName.Length - 4);
					}
					if (rootName.EndsWith("Schema"))
					{
						rootName = rootName.Substring(0, rootName.Length - 6);
					}
					if (rootName.StartsWith("x-schema:"))
					{
						rootName = rootName.Substring(9);
					}
					rootClass.Symbol = rootName + "Root";
					rootClass.IsRoot = true;
				}
			}
			foreach (CodeDom codeDom in codeDoms)
			{
				// Only this exact symbol string is replaced.
				if (codeDom.Symbol == "BelneVel.Dtms.Common.Xml.FDTProfinetIODeviceIdentSchema")
				{
					codeDom.Symbol = "BelneVel.Dtms.Common.Xml.FDTProfinetIODeviceTypeIdentSchema";
				}
			}
			// The EtherCAT, DeviceList and LANDALIADeviceNet DOMs are merged into the
			// UserDefinedBus class before anything is written, so the merge happens ahead of file
			// creation.
			CodeClass codeClass = codeDoms.GetClass("UserDefinedBus");
			codeDoms.Merge(codeClass, "EtherCAT");
			codeDoms.Merge(codeClass, "DeviceList");
			codeDoms.Merge(codeClass, "LANDALIADeviceNet");
			foreach (CodeDom codeDom in codeDoms)
			{
				Console.Out.WriteLine("Writing DOM for " + codeDom.Name);
				// Each DOM gets its own writer, and Close flushes the StreamWriter and closes the
				// file before the next DOM is written.
				CodeWriter codeWriter = new CodeWriter(codeDom.CreateFile(outputDirectoryInfo));
				codeDom.Write(codeWriter);
				codeWriter.Close();
			}
		}
	}
}
