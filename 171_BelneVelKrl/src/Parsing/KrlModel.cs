/*
 * Holds a set of modules, keyed by path without extension, parses source text into them and
 * answers lookups across all of them. Text arrives through the AddModulePart, ReplaceModulePart or
 * TryParse overloads. These turn it into a TextReader, choose the module part by file extension,
 * clear or guard the matching Src or Dat part, lex and parse it in GetTree, and hand the tree to
 * FillModule. FillModule walks the tree, checks declaration order and marks special modules as
 * public. Errors are counted on a shared MessageHandler, and an imports stops when that count has
 * risen since a saved baseline. PostProcesss is a later pass that rewrites identifier reference
 * names to the spelling of the declarations they match.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using Antlr.Runtime;
using Antlr.Runtime.Tree;
using BelneVel.Krl.Contexts;
using BelneVel.Krl.Interfaces;
using BelneVel.Krl.Messenger;
using BelneVel.Krl.Properties;

namespace BelneVel.Krl.Parsing
{
	/// <summary>
	/// A module created by this model gets its Model set back to this instance, and the tree walker
	/// and parser built here receive it too.
	/// </summary>
	public class KrlModel
	{
		#region Fields

		/// <summary>
		/// Keyed by file path with a trailing .src, .dat or .sub removed, compared ignoring case,
		/// so a module's .src and .dat files share one entry holding both parts.
		/// </summary>
		private readonly Dictionary<string, Module> modules;

		#endregion

		#region Constructors

		public KrlModel(MessageHandler messageHandler)
		{
			this.modules = new Dictionary<string, Module>(StringComparer.OrdinalIgnoreCase);
			// The handler is kept until ClearMessages swaps in a new one; error baselines in the
			// import methods are read from whichever handler is current.
			this.MessageHandler = messageHandler;
			// Entries for a path are cleared before that path is parsed again, in
			// ReplaceModulePart and TryParse.
			this.TypCache = new TypeCache();
		}

		#endregion

		#region Properties

		/// <summary>
		/// Set only by the ReplaceModulePart overload that takes onlyIfHasNoErros, to the private
		/// handler that collected errors from its trial fill. It stays null until that overload
		/// gets past parsing.
		/// </summary>
		public MessageHandler LastReplaceTryHandler { get; private set; }

		public MessageHandler MessageHandler { get; private set; }

		public ReadOnlyCollection<Module> Modules
		{
			// Each read copies the current values into a new list, so a caller can enumerate the
			// result while modules are added or removed. The cost is one copy per access.
			get { return new ReadOnlyCollection<Module>(this.modules.Values.ToList()); }
		}

		public TypeCache TypCache { get; set; }

		#endregion

		#region Public methods

		/// <summary>
		/// Importiert ein .src- oder .dat-File.
		/// </summary>
		/// <param name="text">Der Inhalt des zu importierenden Files.</param>
		/// <param name="path">Der Name des Files.</param>
		public void AddModulePart(string text, string path)
		{
			// Wraps the text in a reader and forwards to the private TextReader overload, which
			// does the parsing; the reader is disposed once the import returns.
			using (var reader = new StringReader(text))
			{
				this.AddModulePart(reader, path);
			}
		}

		/// <summary>
		/// Importiert ein .src- oder .dat-File.
		/// </summary>
		/// <param name="path">Der Name des Files.</param>
		public void AddModulePart(string path)
		{
			// Opens the file read-only and goes through the Stream overload so the encoding is
			// detected from the bytes; File.OpenRead throws if the file cannot be opened.
			using (var fileStream = File.OpenRead(path))
			{
				AddModulePart(fileStream, path);
			}
		}

		/// <summary>
		/// Importiert ein .src- oder .dat-File.
		/// </summary>
		/// <param name="stream">Der Inhalt des zu importierenden Files.</param>
		/// <param name="path">Der Name des Files.</param>
		public void AddModulePart(Stream stream, string path)
		{
			// Encoding detection reads ahead, so it runs only on seekable streams, which can be
			// rewound afterwards.
			if (stream.CanSeek)
			{
				var encoding = StreamEncoding.GetEncoding(stream);
				// Rewinds whatever GetEncoding consumed, so the reader starts at byte zero
				// whatever the stream's position was on entry.
				stream.Seek(0, SeekOrigin.Begin);
				using (var reader = new StreamReader(stream, encoding))
				{
					this.AddModulePart(reader, path);
				}
			}
			else
			{
				// A non-seekable stream is read once as UTF-8 and the text is copied into a
				// MemoryStream. A MemoryStream is seekable, so the recursive call below takes the
				// seekable branch and runs encoding detection on the re-encoded bytes.
				using (var reader = new StreamReader(stream, UTF8Encoding.UTF8))
				{
					var content = reader.ReadToEnd();
					var ownStream = new MemoryStream(UTF8Encoding.UTF8.GetBytes(content));
					stream = ownStream;
					// The copy is disposed after the nested import; the outer reader disposes the
					// caller's stream.
					using (ownStream)
					{
						this.AddModulePart(stream, path);
					}
				}
			}
		}

		/// <summary>
		/// Importiert mehrere .src- oder .dat-Files.
		/// </summary>
		/// <param name="paths">Eine Liste mit KRL-Moduldateien.</param>
		public void AddModuleParts(IList<FileInfo> paths)
		{
			// Converts each FileInfo to its full path and imports the files in list order.
			this.AddModuleParts(paths.Select(path => path.FullName));
		}

		/// <summary>
		/// Importiert mehrere .src- oder .dat-Files.
		/// </summary>
		/// <param name="paths">Eine Liste mit KRL-Moduldateien.</param>
		public void AddModuleParts(IEnumerable<string> paths)
		{
			// Files are added one at a time. An exception, such as a second .src for the same
			// module, stops the loop and leaves the earlier files in the model.
			foreach (var curPath in paths)
			{
				this.AddModulePart(curPath);
			}
		}

		/// <summary>
		/// Entfernt ein Module.
		/// </summary>
		/// <param name="path">Der Name des Moduls.</param>
		public void RemoveModule(string path)
		{
			// Stripping the extension means removing either the .src or the .dat path drops the
			// whole module, both parts together.
			path = this.GetModulePathFromFilePath(path);
			if (this.modules.ContainsKey(path))
			{
				this.modules.Remove(path);
			}
		}

		public void ClearMessages()
		{
			// Errors collected so far stay in the old handler, and later error counts start from
			// zero. The lexer, parser and walker are given the handler when an import runs, so the
			// new one applies from the next import on.
			this.MessageHandler = new MessageHandler();
		}

		public bool ContainsModule(string path)
		{
			// A path with any of the three extensions, or none, finds the same module; "A.dat"
			// matches when only "a.src" was added.
			path = this.GetModulePathFromFilePath(path);
			return this.modules.ContainsKey(path);
		}

		public IEnumerable<T> GetDeclarations<T>() where T : Declaration
		{
			// Goes through the Modules snapshot, so the module list is fixed when enumeration
			// starts.
			return this.Modules.SelectMany(module => module.GetDeclarations<T>());
		}

		public Enumeration GetEnumerationByMember(string memberName)
		{
			// Asks each module in dictionary order and returns the first non-null answer, or null
			// when no module knows the member.
			return this.Modules.Select(module => module.GetEnumerationByMember(memberName)).FirstOrDefault(enumeration => enumeration != null);
		}

		public IEnumerable<Enumeration> GetEnumerationsFor(Function function)
		{
			// Yields the function's local enumerations first and then every global one; a name
			// declared in both places appears twice.
			IEnumerable<Enumeration> enumList = function.GetEnumerations(SearchScope.Local);
			foreach (var enumeration in enumList)
			{
				yield return enumeration;
			}
			foreach (var enumeration in GetGlobalDeclarations<Enumeration>())
			{
				yield return enumeration;
			}
		}

		public Function GetFunction(string name)
		{
			// Returns the first function across all modules whose name matches ignoring case, so a
			// same-named function in a later module is never returned here; GetFunctions(string)
			// returns all of them.
			return this.GetFunctions().FirstOrDefault(func => func.Name.Equals(name, StringComparison.InvariantCultureIgnoreCase));
		}

		public IEnumerable<Function> GetFunctions()
		{
			return this.modules.Values.SelectMany(module => module.GetFunctions());
		}

		public IEnumerable<Function> GetFunctions(string name)
		{
			return GetFunctions().Where(x => x.Name.Equals(name, StringComparison.InvariantCultureIgnoreCase));
		}

		public ContextId GetGlobalDeclaration(string name)
		{
			// Walks every module's global declarations and returns the first ContextId whose Id
			// name matches ignoring case. Entries that are not a ContextId, or that have no Id,
			// are skipped.
			foreach (var curDecl in GetGlobalDeclarations())
			{
				var id = curDecl as ContextId;
				if (id != null && id.Id != null && id.Id.Name.Equals(name, StringComparison.InvariantCultureIgnoreCase))
				{
					return id;
				}
			}
			return null;
		}

		public IEnumerable<ContextDeclaration> GetGlobalDeclarations()
		{
			return modules.Values.SelectMany(module => module.GetGlobalDeclarations());
		}

		public IEnumerable<T> GetGlobalDeclarations<T>() where T : Declaration
		{
			// Unwraps each ContextDeclaration to its Declaration and keeps only those of type T.
			return modules.Values.SelectMany(module => module.GetGlobalDeclarations()).Select(decl => decl.Declaration).OfType<T>();
		}

		public Enumeration GetGlobalEnumeration(string name)
		{
			// The name is the receiver of Equals, so a null name throws, while an enumeration with
			// a null name simply fails to match.
			return GetGlobalEnumerations().FirstOrDefault(enumeration => name.Equals(enumeration.Name, StringComparison.InvariantCultureIgnoreCase));
		}

		public IEnumerable<Enumeration> GetGlobalEnumerations()
		{
			// Only modules whose declaration list exists and is marked Public contribute.
			// UptdateSpecialModules sets Public for special modules during FillModule.
			return this.modules.Values.Where(module => module.DeclarationList != null && module.DeclarationList.Public).SelectMany(module => module.DeclarationList.GetEnumerations(SearchScope.Global));
		}

		public IEnumerable<CustomDataType> GetGlobalTypes()
		{
			// The same Public filter as GetGlobalEnumerations, applied to the module's custom
			// types.
			return this.modules.Values.Where(module => module.DeclarationList != null && module.DeclarationList.Public).SelectMany(module => module.GetTypes());
		}

		public ContextId GetGlobalVariableDeclaration(string name)
		{
			// Takes the first global variable whose name matches ignoring case, searching modules
			// in dictionary order.
			return this.GetGlobalVariableDeclarations().FirstOrDefault(contextId => contextId.Id.Name.Equals(name, StringComparison.InvariantCultureIgnoreCase));
		}

		public IEnumerable<ContextId> GetGlobalVariableDeclarations(Func<Module, bool> ignore = null)
		{
			IEnumerable<Module> moduleList;
			// A module is left out when ignore returns true for it; with no predicate every module
			// is searched.
			if (ignore != null)
			{
				moduleList = this.modules.Values.Where(m => !ignore(m));
			}
			else
			{
				IEnumerable<Module> allModules = this.modules.Values;
				moduleList = allModules;
			}
			foreach (var module in moduleList)
			{
				// A special module's variables count as global even when they carry no Global
				// modifier.
				var isSpecialModule = module.IsSpecialModule();
				foreach (var contextId in module.GetVariableDeclarations())
				{
					var declarationWithModifiers = contextId.Declaration as DeclarationWithModifiers;
					// && binds tighter than ||, so this reads: special module, or a
					// DeclarationWithModifiers marked Global.
					if (isSpecialModule || declarationWithModifiers != null && declarationWithModifiers.Global)
					{
						yield return contextId;
					}
				}
			}
		}

		public IEnumerable<IdReference> GetIdReferences()
		{
			// Concatenates every module's references in dictionary order.
			return this.modules.Values.SelectMany(module => module.GetIdReferences());
		}

		public IEnumerable<IdReference> GetIdReferences(Id id)
		{
			foreach (var module in this.modules.Values)
			{
				foreach (var idRef in module.GetIdReferences())
				{
					// Matching is by name only, ignoring case, so references to a same-named
					// identifier in any module or scope are included.
					if (idRef.Name.Equals(id.Name, StringComparison.InvariantCultureIgnoreCase))
					{
						yield return idRef;
					}
				}
			}
		}

		public ContextId GetIdWithName(string name, List<ContextId> ids)
		{
			// The first name match, ignoring case, wins, and null is returned when nothing
			// matches.
			var idList = ids.Where(x => string.Equals(x.Id.Name, name, StringComparison.InvariantCultureIgnoreCase)).ToList();
			if (idList.Count > 0)
			{
				return idList[0];
			}
			else
			{
				return null;
			}
		}

		public ContextIdWithReferences GetIdWithReferences(ContextId id)
		{
			// A null id gives null, not a wrapper with an empty reference list.
			if (id == null)
			{
				return null;
			}
			// ToList fixes the references found at this moment, so later imports do not change the
			// result.
			var refs = GetIdReferences(id.Id).ToList();
			return new ContextIdWithReferences(id, refs) { FromFunction = false };
		}

		public IEnumerable<ContextId> GetIds()
		{
			// Turns every global declaration that can list identifiers into one ContextId per
			// identifier, each carrying that declaration and its module path. A declaration whose
			// GetIds returns two ids yields two ContextIds sharing one declaration.
			return this.GetGlobalDeclarations().Where(cd => cd.Declaration is IIdentifiable).SelectMany(cd => ((IIdentifiable)cd.Declaration).GetIds(), (cd, id) => new ContextId() { Id = id, Declaration = cd.Declaration, FromFunction = false, ModulePath = cd.ModulePath });
		}

		public IEnumerable<ContextIdWithReferences> GetIdsWithReferences(IEnumerable<ContextId> ids)
		{
			// Null entries are dropped. Each remaining id gets its references by name across all
			// modules, fixed by ToList when that element is produced.
			return ids.Where(contextId => contextId != null).Select(contextId => new ContextIdWithReferences(contextId, this.GetIdReferences(contextId.Id).ToList()));
		}

		public Module GetModule(string path)
		{
			// The key drops the extension, so a .src or .dat path returns the same module; null
			// when there is none.
			var modPath = GetModulePathFromFilePath(path);
			if (modules.ContainsKey(modPath))
			{
				return modules[modPath];
			}
			return null;
		}

		/// <summary>
		/// Gets all module names in which a function is declared on which another function sits on.
		/// </summary>
		public Dictionary<Module, List<Module>> GetModuleDependencies()
		{
			// A module becomes a key only when one of its functions is also contained in another
			// module's function list, as decided by Function equality. The other module is added
			// once per shared function, so a list can hold the same module more than once.
			var dependencies = new Dictionary<Module, List<Module>>();
			foreach (var module in this.Modules)
			{
				var functions = module.GetFunctions();
				foreach (var function in functions)
				{
					// this.Modules builds a fresh list on every pass of this loop.
					foreach (var otherModule in this.Modules)
					{
						// The other module's functions are copied into a list so that Contains,
						// which uses Function's Equals, can be called on them.
						if ((otherModule != module) && new List<Function>(otherModule.GetFunctions()).Contains(function))
						{
							if (dependencies.ContainsKey(module))
							{
								dependencies[module].Add(otherModule);
							}
							else
							{
								dependencies.Add(module, new List<Module> { otherModule });
							}
						}
					}
				}
			}
			return dependencies;
		}

		public Struc GetStruct(string name)
		{
			// Built-in structure names are answered from fixed definitions and never from the
			// modules, even when a module declares a struct with the same name.
			if (IsBaseType(name))
			{
				return GetBaseStruc(name);
			}
			else
			{
				// Searches each module's own scope and takes the first hit in dictionary order.
				return this.modules.Values.Select(module => module.GetStruct(name, SearchScope.Module)).FirstOrDefault(struc => struc != null);
			}
		}

		public IEnumerable<DataType> GetTypes()
		{
			// Cast converts each element to DataType; an element that is not a DataType throws
			// during enumeration.
			return this.modules.Values.SelectMany(module => module.GetTypes()).Cast<DataType>();
		}

		public IEnumerable<ContextId> GetVariablesFor(Function function)
		{
			// Returns only the function's own variables; module and global variables are not
			// included.
			return function.GetVariableDeclarations();
		}

		[Obsolete("Use methods with SearchScope parameters")]
		public IEnumerable<ContextId> GetVariablesFor(Function function, Module module, bool alsoGlobals)
		{
			// Yields the function's variables first. Module variables follow only when the module
			// has a declaration list and contains the function, and globals come last, only when
			// alsoGlobals is true.
			var funcList = function.GetVariableDeclarations();
			foreach (var funcVar in funcList)
			{
				yield return funcVar;
			}
			if (module.DeclarationList != null)
			{
				// A function that belongs to another module ends the sequence here, so variables
				// of an unrelated module are not mixed in.
				if (!module.GetFunctions().Contains(function))
				{
					yield break;
				}
				foreach (var moduleVar in module.DeclarationList.GetVariableDeclarations())
				{
					yield return moduleVar;
				}
				if (!alsoGlobals)
				{
					yield break;
				}
				foreach (var contextDeclaration in GetGlobalDeclarations())
				{
					// Only the ContextId entries among the global declarations are yielded.
					var globalVar = contextDeclaration as ContextId;
					if (globalVar != null)
					{
						yield return globalVar;
					}
				}
			}
		}

		/// <summary>
		/// Collects the global ids across every module at the start, so it belongs after all
		/// modules have been filled. Each module's functions are then checked against those
		/// globals, that module's variables and each function's own variables.
		/// </summary>
		public void PostProcesss()
		{
			// Collected once up front and shared by every module in the loop.
			var allgIds = new List<ContextId>(this.GetIds());
			foreach (var module in this.modules.Values)
			{
				// A module without a declaration list contributes no module variables.
				var moduleIds = module.DeclarationList != null ? new List<ContextId>(module.DeclarationList.GetVariableDeclarations()) : new List<ContextId>();
                // MainFunction may be null; the PostProcess overload for Function returns at once
                // in that case.
                this.PostProcess(module.MainFunction, allgIds, moduleIds);
				foreach (var func in module.SubFunctions)
				{
					if (func != null)
					{
						this.PostProcess(func, allgIds, moduleIds);
					}
				}
                if (module.DeclarationList != null)
                {
                    // Array presets in the declaration list take the spelling of the matching
                    // module variable; a preset naming "counter" becomes "COUNTER" when the
                    // variable was declared that way.
                    foreach (var decl in module.DeclarationList.Items)
                    {
                        if (decl is DeclArrayPreset)
                        {
                            var declArrayPreset = decl as DeclArrayPreset;
                            var declId = this.GetIdWithName(declArrayPreset.IdReference.Name, moduleIds);
                            if (declId != null && declId.Id != null)
                            {
                                declArrayPreset.IdReference.Name = declId.Id.Name;
                            }
                        }
                    }
                }
			}
		}

		/// <summary>
		/// Importiert ein .src- oder .dat-File.
		/// </summary>
		/// <param name="text">Der Inhalt des zu importierenden Files.</param>
		/// <param name="path">Der Name des Files.</param>
		public void ReplaceModulePart(TextReader text, string path)
		{
			// Cached types for this path are dropped before the module content changes.
			this.TypCache.Clear(path);
			// Baseline for the error count; any error added after this point stops the import.
			var startErrors = this.MessageHandler.CountErrors;
			var module = this.GetOrCreateModule(path);
			// Only the part that matches the extension is cleared, so replacing a .dat keeps the
			// module's Src content. Unknown and submit paths return here, after the module entry
			// has already been created.
			switch (GetModuleType(path))
			{
				case ModuleType.Unknown:
					return;
				case ModuleType.Submit:
					return;
				case ModuleType.Program:
					module.Src.Clear();
					break;
				case ModuleType.Data:
					module.Dat.Clear();
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}
			// An error added since the baseline stops the import before parsing, leaving the part
			// cleared.
			if (startErrors < this.MessageHandler.CountErrors)
			{
				return;
			}
			var stream = new ANTLRReaderStream(text);
			// Empty input returns here with the part already cleared, so the module is left
			// without that part.
			if (stream.Count < 1)
			{
				return;
			}
			// Parse errors are reported to the model's MessageHandler; a null tree leaves the
			// cleared part empty.
			var tree = this.GetTree(stream, path);
			if (tree == null)
			{
				return;
			}
			// Fills the cleared module in place with the model's handler and runs
			// declaration-order validation.
			this.FillModule(path, tree, module);
		}

		/// <summary>
		/// Importiert ein .src- oder .dat-File.
		/// </summary>
		/// <param name="text">Der Inhalt des zu importierenden Files.</param>
		/// <param name="path">Der Name des Files.</param>
		public void ReplaceModulePart(string text, string path)
		{
			// Clears the type cache, and the TextReader overload clears it again. The text is
			// encoded as UTF-8 and read back by a StreamReader, which honours a byte order mark
			// and otherwise uses UTF-8.
			this.TypCache.Clear(path);
			using (Stream stream = new MemoryStream(UTF8Encoding.UTF8.GetBytes(text)))
			{
				using (var reader = new StreamReader(stream))
				{
					this.ReplaceModulePart(reader, path);
				}
			}
		}

		public bool ReplaceModulePart(string text, string path, bool onlyIfHasNoErros)
		{
			// Encodes the text as UTF-8 and returns the TextReader overload's result, which is
			// true when the stored module was replaced.
			using (Stream stream = new MemoryStream(UTF8Encoding.UTF8.GetBytes(text)))
			{
				using (var reader = new StreamReader(stream))
				{
					return this.ReplaceModulePart(reader, path, onlyIfHasNoErros);
				}
			}
		}

		public bool TryParse(string path, string text)
		{
			// Encodes the text as UTF-8 and reads it back through a StreamReader before the trial
			// parse.
			using (Stream stream = new MemoryStream(UTF8Encoding.UTF8.GetBytes(text)))
			{
				using (var reader = new StreamReader(stream))
				{
					return this.TryParse(path, reader);
				}
			}
		}

		public bool TryParse(string path, TextReader text)
		{
			// A private handler collects every error from this trial, so nothing reaches the
			// model's MessageHandler.
			var handler = new MessageHandler();
			this.TypCache.Clear(path);
			var stream = new ANTLRReaderStream(text);
			// Empty input is a failed parse and leaves the model untouched.
			if (stream.Count < 1)
			{
				return false;
			}
			var tree = this.GetTree(stream, path, handler);
			if (tree == null || handler.HasErrors)
			{
				return false;
			}
			// The text is first filled into a throwaway module without validation. The stored
			// module is touched only if this fill reports no errors.
			var module = new Module { Path = path, Model = this };
			this.FillModule(path, tree, module, handler, false);
			if (handler.HasErrors)
			{
				return false;
			}

			// From here on the stored module is cleared and refilled from the same tree. Submit
			// files are accepted here, and their Src part is cleared, while
			// ReplaceModulePart(TextReader, string) returns early for them.
			var orgModule = this.GetOrCreateModule(path);
			switch (GetModuleType(path))
			{
				case ModuleType.Unknown:
					return false;
				case ModuleType.Submit:
					orgModule.Src.Clear();
					break;
				case ModuleType.Program:
					orgModule.Src.Clear();
					break;
				case ModuleType.Data:
					orgModule.Dat.Clear();
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}
			// The second fill also skips validation and reports to the trial handler, so
			// declaration order is not checked on this path.
			this.FillModule(path, tree, orgModule, handler, false);
			return true;
		}

		public bool ReplaceModulePart(TextReader text, string path, bool onlyIfHasNoErros)
		{
			this.TypCache.Clear(path);
			var stream = new ANTLRReaderStream(text);
			// Empty input only makes sure the module entry exists. It returns true unless that
			// step added errors, and it leaves any existing content untouched.
			if (stream.Count < 1)
			{
				var startErrors = this.MessageHandler.CountErrors;
				this.GetOrCreateModule(path);
				if (startErrors < this.MessageHandler.CountErrors)
				{
					return false;
				}
				return true;
			}
			// Parsing reports into the model's MessageHandler, not into the trial handler created
			// below.
			var tree = GetTree(stream, path);
			if (tree == null)
			{
				return false;
			}
			// Trial fill, with validation, into a throwaway module. Its errors go to a fresh
			// handler that stays reachable through LastReplaceTryHandler.
			var module = new Module { Path = path, Model = this };
			var handler = new MessageHandler();
			this.LastReplaceTryHandler = handler;
			FillModule(path, tree, module, handler, true);
			// & on two bools evaluates both sides and gives the same result as &&. When
			// onlyIfHasNoErros is false, the stored module is replaced even if the trial fill
			// found errors.
			if (handler.HasErrors & onlyIfHasNoErros)
			{
				return false;
			}
			// A rise in the model's error count while the module is looked up or created makes the
			// call fail.
			var errorsBeforeModuleLookup = this.MessageHandler.CountErrors;
			var newMod = this.GetOrCreateModule(path);
			if (errorsBeforeModuleLookup < MessageHandler.CountErrors)
			{
				return false;
			}
			// Submit files clear Src and are refilled here, as in TryParse.
			switch (GetModuleType(path))
			{
				case ModuleType.Unknown:
					return false;
				case ModuleType.Submit:
					newMod.Src.Clear();
					break;
				case ModuleType.Program:
					newMod.Src.Clear();
					break;
				case ModuleType.Data:
					newMod.Dat.Clear();
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}
			// The final fill reports to the model's MessageHandler and validates, and true is
			// returned whatever that fill reports.
			this.FillModule(path, tree, newMod);
			return true;
		}

		#endregion

		#region Non-public methods

		private static IEnumerable<IdReference> GetIdReferences(Call call)
		{
			// A null call yields nothing; otherwise references come from each argument in order.
			if (call == null)
			{
				yield break;
			}
			foreach (var arg in call.Arguments)
			{
				foreach (var idRef in GetIdReferences(arg))
				{
					yield return idRef;
				}
			}
		}

		private static IEnumerable<IdReference> GetIdReferences(ExpressionArithmetic expression)
		{
			if (expression == null)
			{
				yield break;
			}
			// For each entity, an identifier factor yields the references inside its index
			// expressions and then the identifier itself. A parenthesised factor recurses into its
			// expression, and a call factor recurses into its arguments.
			foreach (var arithEntity in expression.Entities)
			{
				var factorId = arithEntity.Factor as ExpressionFactorId;
				if (factorId != null)
				{
					if (factorId.IdReference != null)
					{
						foreach (var idIndexes in factorId.IdReference.Indices)
						{
							foreach (var idRef in GetIdReferences(idIndexes))
							{
								yield return idRef;
							}
						}
					}
					yield return factorId.IdReference;
				}
				var expr = arithEntity.Factor as ExpressionFactorExpression;
				if (expr != null)
				{
					foreach (var idRef in GetIdReferences(expr.Expr))
					{
						yield return idRef;
					}
				}
				var call = arithEntity.Factor as ExpressionFactorCall;
				if (call != null)
				{
					foreach (var idRef in GetIdReferences(call.Call))
					{
						yield return idRef;
					}
				}
			}
		}

		private static IEnumerable<IdReference> GetIdReferences(Expression expression)
		{
			if (expression == null)
			{
				yield break;
			}
			// The left side is read without a null check; the right side is walked only when
			// present.
			var comparableLeft = expression.ComparableLeft;
			foreach (var comparableEntity in comparableLeft.Entities)
			{
				foreach (var idRef in GetIdReferences(comparableEntity.ArithmeticExpression))
				{
					yield return idRef;
				}
			}
			var comparableRight = expression.ComparableRight;
			if (comparableRight != null)
			{
				foreach (var comparableEntity in comparableRight.Entities)
				{
					foreach (var idRef in GetIdReferences(comparableEntity.ArithmeticExpression))
					{
						yield return idRef;
					}
				}
			}
		}

		private static ModuleType GetModuleType(string moduleName)
		{
			// Maps the extension, ignoring case, to a module kind: "A.DAT" gives Data, "a.Src"
			// Program and "x.sub" Submit. Any other extension, or none, gives Unknown.
			var extension = Path.GetExtension(moduleName);
			if (extension != null)
			{
				if (extension.Equals(".Dat", StringComparison.InvariantCultureIgnoreCase))
				{
					return ModuleType.Data;
				}
				else if (extension.Equals(".Src", StringComparison.InvariantCultureIgnoreCase))
				{
					return ModuleType.Program;
				}
				else if (extension.Equals(".Sub", StringComparison.InvariantCultureIgnoreCase))
				{
					return ModuleType.Submit;
				}
			}
			return ModuleType.Unknown;
		}

		private static void ValidateDeclsBeforeStatements(Function function, MessageHandler messageHandler, string file)
		{
			// Functions that are null or have no statement list are skipped.
			if (function == null || function.Statements == null)
			{
				return;
			}
			ValidateDeclsBeforeStatements(function.Statements, messageHandler, file, false);
		}

		/// <summary>
		/// foundNotDeclStatement records whether an ordinary statement has been seen. Nested blocks
		/// are entered with true, so any declaration inside a block is reported.
		/// </summary>
		private static void ValidateDeclsBeforeStatements(IEnumerable<Statement> statements, MessageHandler messageHandler, string file, bool foundNotDeclStatement)
		{
			foreach (var curEntry in statements)
			{
				// Empty lines, folds and interrupts count neither as declarations nor as ordinary
				// statements, so they may sit between declarations. An interrupt's body is not
				// entered.
				if (curEntry is EmptyLine || curEntry is Fold || curEntry is FoldEnd || curEntry is Interrupt)
				{
					continue;
				}
				if (curEntry is DeclarationStatement)
				{
					if (foundNotDeclStatement)
					{
						// Each misplaced declaration adds one error at its parsed line and column.
						messageHandler.AddError("Declarations have to be in declaration part of function.( " + file + " )", file, curEntry.ParsedFromLine, curEntry.ParsedFromColumn);
					}
				}
				else
				{
					foundNotDeclStatement = true;
					if (curEntry is IStatementContainer)
					{
						ValidateDeclsBeforeStatements((curEntry as IStatementContainer).Statements, messageHandler, file, true);
					}
					// The then-branch of an If is walked through StatementsThen, in addition to
					// any IStatementContainer walk above.
					if (curEntry is If)
					{
						ValidateDeclsBeforeStatements(((curEntry as If).StatementsThen.GetStatements()), messageHandler, file, true);
					}
				}
			}
		}

		private static void ValidateModule(Module mod, MessageHandler messageHandler, string fileName)
		{
			// Runs the order check on the main function and on each sub-function; the Function
			// overload returns early for null entries.
			ValidateDeclsBeforeStatements(mod.MainFunction, messageHandler, fileName);
			foreach (var func in mod.SubFunctions)
			{
				ValidateDeclsBeforeStatements(func, messageHandler, fileName);
			}
		}

		private void AddModulePart(TextReader reader, string path)
		{
			// Baseline for the error count; GetTree below reports into the same handler.
			var startErrors = this.MessageHandler.CountErrors;
			var module = this.GetOrCreateModule(path);
			// Each part can be added only once: a second .src or .dat for the same module throws.
			// The module entry is created before this check.
			switch (GetModuleType(path))
			{
				case ModuleType.Unknown:
					return;
				case ModuleType.Submit:
					return;
				case ModuleType.Program:
					if (module.Src.Any())
					{
						throw new InvalidOperationException("Src file was already added.");
					}
					break;
				case ModuleType.Data:
					if (module.Dat.Any())
					{
						throw new InvalidOperationException("Dat file was already added.");
					}
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}
			if (startErrors < this.MessageHandler.CountErrors)
			{
				return;
			}
			var stream = new ANTLRReaderStream(reader);
			if (stream.Count < 1)
			{
				return;
			}
			var tree = this.GetTree(stream, path);
			// Stops if parsing added any error, even when a tree came back, so a partly broken
			// file leaves the part empty.
			if (tree == null || startErrors < this.MessageHandler.CountErrors)
			{
				return;
			}
			this.FillModule(path, tree, module);
		}

		private void UptdateSpecialModules(Module module)
		{
			// For modules that SpecialModules recognises, the declaration list is marked Public
			// and every declaration with modifiers is marked Global, so their contents appear in
			// the global lookups above.
			if (SpecialModules.IsSpecialModule(module))
			{
				if (module.DeclarationList != null)
				{
					module.DeclarationList.Public = true;
				}
				foreach (var contextId in module.GetVariableDeclarations())
				{
					var decl = contextId.Declaration as DeclarationWithModifiers;
					if (decl != null)
					{
						decl.Global = true;
					}
				}
			}
		}

		private void FillModule(string fileName, CommonTree tree, Module module)
		{
			// The default fill reports to the model's MessageHandler and validates.
			this.FillModule(fileName, tree, module, this.MessageHandler, true);
		}

		private void FillModule(string fileName, CommonTree tree, Module module, MessageHandler messageHandler, bool validate)
		{
			var walker = new KrlParserTreeWalker(tree, messageHandler) { Model = this };
			try
			{
				// An exception from the walker is recorded as an error on the handler instead of
				// escaping, so callers check the handler rather than catching.
				walker.FillModuleFromTree(module, fileName);
			}
			catch (Exception ex)
			{
				messageHandler.AddError(ex, fileName);
			}
			// Validation runs only when the handler holds no errors at all, not only none from
			// this fill, so an earlier error left on the model's handler also skips validation for
			// later modules.
			if (validate && messageHandler.CountErrors < 1)
			{
				KrlModel.ValidateModule(module, messageHandler, fileName);
			}
			// Runs even after errors, so a partly filled special module is still marked public and
			// global.
			this.UptdateSpecialModules(module);
		}

		private Struc GetBaseStruc(string name)
		{
			// Builds a new structure on every call and places all its fields in the module stored
			// under SpecialModules.Operate; the indexer throws KeyNotFoundException when no module
			// is stored under that key.
			var module = this.modules[SpecialModules.Operate];
			var X = new Id("X", module);
			var Y = new Id("Y", module);
			var Z = new Id("Z", module);
			var A = new Id("A", module);
			var B = new Id("B", module);
			var C = new Id("C", module);
			var A1 = new Id("A1", module);
			var A2 = new Id("A2", module);
			var A3 = new Id("A3", module);
			var A4 = new Id("A4", module);
			var A5 = new Id("A5", module);
			var A6 = new Id("A6", module);
			var E1 = new Id("E1", module);
			var E2 = new Id("E2", module);
			var E3 = new Id("E3", module);
			var E4 = new Id("E4", module);
			var E5 = new Id("E5", module);
			var E6 = new Id("E6", module);
			var S = new Id("S", module);
			var T = new Id("T", module);
			// Each structure groups its fields by type into StrucItems. E6POS, for example, gets
			// one Real item with 12 ids (X to C plus E1 to E6) and one Int item with S and T.
			switch (name.ToUpper())
			{
				case "CALL_STACK":
					var callstack = new Struc() { Name = "CALL_STACK", Items = new List<StrucItem>() };
					callstack.Items.Add(new StrucItem() { Type = BaseDataType.Bool, Module = module, Items = new List<Id> { new Id("INT_FLAG", module) } });
					callstack.Items.Add(new StrucItem() { Type = BaseDataType.Int, Module = module, Items = new List<Id> { new Id("SNR", module) } });
					callstack.Items.Add(new StrucItem() { Type = BaseDataType.String, Module = module, Items = new List<Id> { new Id("NAME", module) } });
					return callstack;
				case "FRAME":
					var frame = new Struc() { Name = "FRAME", Items = new List<StrucItem>() };
					frame.Items.Add(new StrucItem() { Type = BaseDataType.Real, Module = module, Items = new List<Id> { X, Y, Z, A, B, C } });
					return frame;
				case "AXIS":
					var axis = new Struc() { Name = "AXIS", Items = new List<StrucItem>() };
					axis.Items.Add(new StrucItem() { Type = BaseDataType.Real, Module = module, Items = new List<Id> { A1, A2, A3, A4, A5, A6 } });
					return axis;
				case "E3AXIS":
					var e3axis = new Struc() { Name = "E3AXIS", Items = new List<StrucItem>() };
					e3axis.Items.Add(new StrucItem() { Type = BaseDataType.Real, Module = module, Items = new List<Id> { A1, A2, A3, A4, A5, A6, E1, E2, E3 } });
					return e3axis;
				case "E6AXIS":
					var e6axis = new Struc() { Name = "E6AXIS", Items = new List<StrucItem>() };
					e6axis.Items.Add(new StrucItem() { Type = BaseDataType.Real, Module = module, Items = new List<Id> { A1, A2, A3, A4, A5, A6, E1, E2, E3, E4, E5, E6 } });
					return e6axis;
				case "POS":
					var pos = new Struc() { Name = "POS", Items = new List<StrucItem>() };
					pos.Items.Add(new StrucItem() { Type = BaseDataType.Real, Module = module, Items = new List<Id> { X, Y, Z, A, B, C } });
					pos.Items.Add(new StrucItem() { Type = BaseDataType.Int, Module = module, Items = new List<Id> { S, T } });
					return pos;
				case "E3POS":
					var e3pos = new Struc() { Name = "E3POS", Items = new List<StrucItem>() };
					e3pos.Items.Add(new StrucItem() { Type = BaseDataType.Real, Module = module, Items = new List<Id> { X, Y, Z, A, B, C, E1, E2, E3 } });
					e3pos.Items.Add(new StrucItem() { Type = BaseDataType.Int, Module = module, Items = new List<Id> { S, T } });
					return e3pos;
				case "E6POS":
					var e6pos = new Struc() { Name = "E6POS", Items = new List<StrucItem>() };
					e6pos.Items.Add(new StrucItem() { Type = BaseDataType.Real, Module = module, Items = new List<Id> { X, Y, Z, A, B, C, E1, E2, E3, E4, E5, E6 } });
					e6pos.Items.Add(new StrucItem() { Type = BaseDataType.Int, Module = module, Items = new List<Id> { S, T } });
					return e6pos;
				// Unknown names give null; GetStruct calls this only after IsBaseType has accepted
				// the name.
				default:
					return null;
			}
		}

		private string GetModulePathFromFilePath(string path)
		{
			// The comparison ignores case, so "A.SRC" and "A.src" give the same key.
			if (path.EndsWith(".src", StringComparison.OrdinalIgnoreCase) || path.EndsWith(".dat", StringComparison.OrdinalIgnoreCase) || path.EndsWith(".sub", StringComparison.OrdinalIgnoreCase))
			{
				// Removes exactly four characters, the dot and the three-letter extension, so
				// "dir/Main.src" becomes "dir/Main".
				return path.Substring(0, path.Length - 4);
			}
			else
			{
				return path;
			}
		}

		private Module GetOrCreateModule(string path)
		{
			// A null path throws ArgumentNullException before any lookup.
			if (path == null)
			{
				throw new ArgumentNullException("path");
			}
			var module = GetModule(path);
			if (module == null)
			{
				// A new module is named by the file name without extension, upper-cased, and
				// stored under the extension-less path. For example "dir/main.src" gives the name
				// "MAIN" and the key "dir/main".
				var name = Path.GetFileNameWithoutExtension(path).ToUpperInvariant();
				module = new Module { Name = name, Path = path };
				modules.Add(GetModulePathFromFilePath(path), module);
				module.Model = this;
			}
			return module;
		}

		private CommonTree GetTree(ANTLRStringStream stream, string identifier)
		{
			// Parses with the model's MessageHandler.
			return GetTree(stream, identifier, MessageHandler);
		}

		private CommonTree GetTree(ANTLRStringStream stream, string identifier, MessageHandler handler)
		{
			// Builds a lexer, token stream and parser for one input. The parser gets this model as
			// its Model, and errors from all three go to the given handler.
			var lexer = new KrlLexer(stream, handler, identifier);
			var tokens = new TokenRewriteStream(lexer);
			var parser = new KrlParser(tokens, handler, identifier) { Model = this };
			CommonTree tree;
			var typ = GetModuleType(identifier);
			try
			{
				// .dat input uses the dat rule, and both .src and .sub use the src rule. Unknown
				// extensions return null without reporting an error.
				switch (typ)
				{
					case ModuleType.Data:
						tree = (CommonTree)parser.dat().Tree;
						break;
					case ModuleType.Program:
						tree = (CommonTree)parser.src().Tree;
						break;
					case ModuleType.Submit:
						tree = (CommonTree)parser.src().Tree;
						break;
					default:
						return null;
				}
			}
			catch (NoViableAltException e)
			{
				handler.AddError(Resources.TxtParseError, identifier, e.Line, e.CharPositionInLine);
				return null;
			}
			catch (Exception ex)
			{
				handler.AddError(ex, identifier);
				return null;
			}

			return tree;
		}

		private bool IsBaseType(string name)
		{
			// Lower-casing lets "Frame" and "FRAME" both match. This list and the cases in
			// GetBaseStruc name the same eight types, and the two must stay in step.
			switch (name.ToLowerInvariant())
			{
				case "call_stack":
				case "frame":
				case "axis":
				case "pos":
				case "e6axis":
				case "e3axis":
				case "e3pos":
				case "e6pos":
					return true;
				default:
					return false;
			}
		}

        private void PostProcess(Function function, List<ContextId> globalIds, List<ContextId> moduleIds)
        {
            // A null function, such as a module without a main function, is skipped.
            if (function == null)
            {
                return;
            }
            // The function's own variables are gathered once and used for every statement.
            var funcIds = new List<ContextId>(function.GetVariableDeclarations());
            foreach (var stat in function.Statements)
            {
                // Only the function's top-level statement list is walked. Each statement is tested
                // against every type in turn, without else, so a statement that matches several
                // checks is handled by each of them.
                if (stat is Assignment)
                {
                    this.PostProcess(stat as Assignment, globalIds, moduleIds, funcIds);
                }
                if (stat is Call)
                {
                    this.PostProcess(stat as Call, globalIds, moduleIds, funcIds);
                }
                if (stat is Circ)
                {
                    var circ = stat as Circ;
                    this.PostProcess(circ.Point, globalIds, moduleIds, funcIds);
                    this.PostProcess(circ.HelpPoint, globalIds, moduleIds, funcIds);
                }
                if (stat is For)
                {
                    var forst = stat as For;
                    this.PostProcess(forst.To, globalIds, moduleIds, funcIds);
                    this.PostProcess(forst.From, globalIds, moduleIds, funcIds);
                }
                if (stat is If)
                {
                    this.PostProcess((stat as If).Expression, globalIds, moduleIds, funcIds);
                }
                if (stat is Interrupt)
                {
                    var interrupt = stat as Interrupt;
                    this.PostProcess(interrupt.Condition, globalIds, moduleIds, funcIds);
                    this.PostProcess(interrupt.Call, globalIds, moduleIds, funcIds);
                    this.PostProcess(interrupt.Priority, globalIds, moduleIds, funcIds);
                }
                if (stat is Lin)
                {
                    var lin = stat as Lin;
                    this.PostProcess(lin.Point, globalIds, moduleIds, funcIds);
                }
                if (stat is Ptp)
                {
                    this.PostProcess((stat as Ptp).Point, globalIds, moduleIds, funcIds);
                }
                if (stat is Pulse)
                {
                    var pulse = stat as Pulse;
                    this.PostProcess(pulse, globalIds, moduleIds, funcIds);
                }
                if (stat is Until)
                {
                    this.PostProcess((stat as Until).Expression, globalIds, moduleIds, funcIds);
                }
                if (stat is Return)
                {
                    this.PostProcess((stat as Return).Expression, globalIds, moduleIds, funcIds);
                }
                if (stat is Spline)
                {
                    foreach (var ass in (stat as Spline).Assignments)
                    {
                        this.PostProcess(ass, globalIds, moduleIds, funcIds);
                    }
                    foreach (var entr in (stat as Spline).Entries)
                    {
                        // The as cast yields null for entries that are not SplineSegment; those
                        // are skipped.
                        var entrSegment = entr as SplineSegment;
                        if (entrSegment != null)
                        {
                            this.PostProcess(entrSegment, globalIds, moduleIds, funcIds);
                        }
                    }
                }
                // Spline segments are handled both inside a Spline block and as separate
                // statements.
                if (stat is SplineSegment)
                {
                    var segm = stat as SplineSegment;
                    this.PostProcess(segm, globalIds, moduleIds, funcIds);
                }

                if (stat is Switch)
                {
                    this.PostProcess((stat as Switch).Expression, globalIds, moduleIds, funcIds);
                }

                if (stat is Trigger)
                {
                    var trigger = stat as Trigger;
                    this.PostProcess(trigger.DelayExpression, globalIds, moduleIds, funcIds);
                    this.PostProcess(trigger.PathExpression, globalIds, moduleIds, funcIds);
                    this.PostProcess(trigger.PrioExpression, globalIds, moduleIds, funcIds);
                    // A trigger's call, pulse and assignment are optional, so each is checked
                    // before use.
                    if (trigger.Call != null)
                    {
                        this.PostProcess(trigger.Call, globalIds, moduleIds, funcIds);
                    }
                    if (trigger.Pulse != null)
                    {
                        this.PostProcess(trigger.Pulse, globalIds, moduleIds, funcIds);
                    }
                    if (trigger.Assignment != null)
                    {
                        this.PostProcess(trigger.Assignment, globalIds, moduleIds, funcIds);
                    }
                }
                if (stat is WaitFor)
                {
                    this.PostProcess((stat as WaitFor).Expression, globalIds, moduleIds, funcIds);
                }
                if (stat is WaitSec)
                {
                    this.PostProcess((stat as WaitSec).Seconds, globalIds, moduleIds, funcIds);
                }
                if (stat is While)
                {
                    this.PostProcess((stat as While).Expression, globalIds, moduleIds, funcIds);
                }
            }
        }

        private void PostProcess(SplineSegment segment, List<ContextId> globalIds, List<ContextId> moduleIds, List<ContextId> functionIds)
		{
			// Renames references in the segment's point and in its assignments, then, for a
			// circular segment, in its help point.
			this.PostProcess(segment.Point, globalIds, moduleIds, functionIds);

			foreach (var ass in segment.Assignments)
			{
				this.PostProcess(ass, globalIds, moduleIds, functionIds);
			}
			var splcirc = segment as SplCirc;
			if (splcirc != null)
			{
				this.PostProcess(splcirc.HelpPoint, globalIds, moduleIds, functionIds);
			}
		}

        private void PostProcess(Pulse pulse, List<ContextId> globalIds, List<ContextId> moduleIds, List<ContextId> functionIds)
        {
            // Each of the pulse's three parts goes through the matching overload.
            this.PostProcess(pulse.Expression, globalIds, moduleIds, functionIds);
            this.PostProcess(pulse.Index, globalIds, moduleIds, functionIds);
            this.PostProcess(pulse.Value, globalIds, moduleIds, functionIds);
        }

		private void PostProcess(ExpressionGeometric expr, List<ContextId> globalIds, List<ContextId> moduleIds, List<ContextId> functionIds)
		{
			// A missing geometric expression is ignored.
			if (expr == null)
			{
				return;
			}

			// Only a value that is a simple id is renamed directly; the nested expression goes
			// through the Expression overload, which ignores null.
			var sid = expr.Value as ExpressionGeometricSimpleId;
			if (sid != null)
			{
                this.SetIdIfPossible(sid.IdReference, globalIds, moduleIds, functionIds);
			}
			this.PostProcess(expr.Expression, globalIds, moduleIds, functionIds);
		}

        private void PostProcess(Call call, List<ContextId> globalIds, List<ContextId> moduleIds, List<ContextId> functionIds)
        {
            // call is used without a null check, so callers must pass a non-null call; each
            // argument goes through the Expression overload.
            foreach (var arg in call.Arguments)
            {
                this.PostProcess(arg, globalIds, moduleIds, functionIds);
            }
        }

        private void PostProcess(ExpressionArithmetic expression, List<ContextId> globalIds, List<ContextId> moduleIds, List<ContextId> functionIds)
		{
            // Identifier factors are renamed and parenthesised factors are recursed into; call
            // factors are not entered here.
            foreach (var ent in expression.Entities)
            {
                var factor = ent.Factor as ExpressionFactorId;
                if (factor != null)
                {
                    this.SetIdIfPossible(factor.IdReference, globalIds, moduleIds, functionIds);
                }
                var expr = ent.Factor as ExpressionFactorExpression;
                if (expr != null)
                {
                    this.PostProcess(expr.Expr, globalIds, moduleIds, functionIds);
                }
            }
		}

		private void PostProcess(Expression expression, List<ContextId> globalIds, List<ContextId> moduleIds, List<ContextId> functionIds)
		{
			if (expression == null)
			{
				return;
			}
			var comparableLeft = expression.ComparableLeft;
			foreach (var entry in comparableLeft.Entities)
			{
				this.PostProcess(entry.ArithmeticExpression, globalIds, moduleIds, functionIds);
			}
			// The local is reused for the right side, and a missing right side ends the method.
			comparableLeft = expression.ComparableRight;
			if (comparableLeft == null)
			{
				return;
			}
			foreach (var entry in comparableLeft.Entities)
			{
				this.PostProcess(entry.ArithmeticExpression, globalIds, moduleIds, functionIds);
			}
		}

		private void PostProcess(Assignment assignment, List<ContextId> globalIds, List<ContextId> moduleIds, List<ContextId> functionIds)
		{
            var id = assignment.IdReference;
			// The assignment target is renamed before its value expression is processed.
			this.SetIdIfPossible(id, globalIds, moduleIds, functionIds);
			var exp = assignment.Expression;
			this.PostProcess(exp, globalIds, moduleIds, functionIds);
		}

        private void SetIdIfPossible(IdReference idRef, List<ContextId> globalIds, List<ContextId> moduleIds, List<ContextId> functionIds)
        {
            // Global declarations win over module ones, and module ones win over function ones, so
            // a local variable whose name matches a global is resolved to the global.
            // GetIdWithName ignores case.
            var contextId = this.GetIdWithName(idRef.Name, globalIds);
            if (contextId == null)
            {
                contextId = this.GetIdWithName(idRef.Name, moduleIds) ??  this.GetIdWithName(idRef.Name, functionIds);
            }
            // A name with no declaration in any of the three lists keeps its spelling.
            if (contextId == null)
            {
                return;
            }
            // Only the spelling changes: a reference written "counter" whose declaration is
            // "COUNTER" becomes "COUNTER". The reference is not linked to the declaration object.
            idRef.Name = contextId.Id.Name;
        }
		#endregion

		#region Nested type: ModuleType

		/// <summary>
		/// Taken from the file extension in GetModuleType. Program and Submit are both parsed with
		/// the src rule, and Data with the dat rule.
		/// </summary>
		private enum ModuleType
		{
			Unknown,
			Submit,
			Program,
			Data
		}

		#endregion
	}
}
