/*
 * Drives a navigation bar above a KRL editor. It lists the functions of the edited source file and
 * the variables and signals in scope, and moves the editor caret to whichever entry the user
 * picks. The constructor fixes the file type from the path and listens to caret moves; the Loaded
 * handler reads the module, fills both lists and only then subscribes to model changes. Caret line
 * changes reselect the enclosing function. Model changes rebuild the lists, hopping to the UI
 * dispatcher when raised elsewhere. A command opens the paired .src or .dat part, and Dispose
 * detaches both event handlers.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using BelneVel.CoreUtil.Logging;
using BelneVel.CoreUtil.Windows;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.Editors.Common;
using BelneVel.Editors.Common.Contracts;
using BelneVel.Editors.Properties;
using BelneVel.Krl2;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Editors.Krl
{
    public partial class FunctionChooseBar : UserControl, INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Display wrapper for one KRL function; Function may be null, in which case Signature is
        /// empty and the SelectedFunction setter rejects the item.
        /// </summary>
        public class FunctionViewModel : NotifyPropertyChanged
        {
            private readonly IKrlFunction function;
            public FunctionViewModel(IKrlFunction function)
            {
                this.function = function;
            }

            public IKrlFunction Function
            {
                get { return function; }
            }

            /// <summary>
            /// Builds "Name ( p1, p2 ): T" from each parameter's ToKrl text and the return type
            /// text; with parameters "A" and "B" and return "T" a function F gives "F ( A, B ): T",
            /// and with no parameters "F (  )" with two spaces. The ": T" suffix is left off when
            /// GetReturnType yields null.
            /// </summary>
            public string Signature
            {
                get
                {
                    if (Function == null) return string.Empty;

                    string returnType = GetReturnType(Function.ReturnType);
 
                    var signatureBuilder = new StringBuilder(Function.Name);
                    signatureBuilder.Append(" ( ");

                    if (Function.ParameterDefinitions.Count == 0)
                    {
                        signatureBuilder.Append(" )");
                        if (returnType != null)
                        {
                            signatureBuilder.Append(": ").Append(returnType);
                        }
                        
                        return signatureBuilder.ToString();
                    }

                    foreach (IKrlParameterDefinition param in Function.ParameterDefinitions)
                    {
                        string paramString = param.ToKrl();
                        signatureBuilder.Append(paramString);
                        signatureBuilder.Append(", ");
                    }
 
                    // Remove last ", "
                    signatureBuilder.Remove(signatureBuilder.Length - 2, 2);
                    signatureBuilder.Append(" )");

                    if (returnType != null)
                    {
                        signatureBuilder.Append(": ").Append(returnType);
                    }

                    return signatureBuilder.ToString();
                }
            }

            /// <summary>
            /// Tries BaseDataType first and CustomDataType second; any other data type, like a null
            /// one, yields null, which makes Signature omit the return part.
            /// </summary>
            private string GetReturnType(IKrlDataType dataType)
            {
                if (dataType == null) return null;

                var type = dataType as BaseDataType;
                if (type != null) return type.ToKrl();

                var customType = Function.ReturnType as CustomDataType;
                if (customType != null) return customType.ToKrl();

                return null;
            }
        }

        /// <summary>
        /// Common shape of the variable and signal rows; HasJumdata is set only when a source
        /// position was recorded, and JumpToSelectedVariable refuses to move without it.
        /// </summary>
        public abstract class IdentifiableViewModel
        {
            public abstract IKrlIdentifier Id { get; }
            public abstract ImageSource Image { get; }

            public bool HasJumdata { get; protected set; }
            public int ParsedFromColumn { get; protected set; }
            public int ParsedFromLine { get; protected set; }
        }

        public class SignalViewModel : IdentifiableViewModel
        {
            /// <summary>
            /// Loaded once per type and shared by every signal row.
            /// </summary>
            private static readonly BitmapImage SignalImage =
                new BitmapImage(new Uri("pack://application:,,,/BelneVel.Editors;component/Resources/signal.png"));

            private readonly IKrlIdentifier id;

            /// <summary>
            /// The jump position is the signal identifier's own line and column; with no identifier
            /// the row keeps HasJumdata false and cannot be jumped to.
            /// </summary>
            public SignalViewModel(IKrlSignalDeclaration signal)
            {
                id = signal.Identifier;
                if (id !=null)
                {
                    ParsedFromLine = id.Line;
                    ParsedFromColumn = id.Column;
                    HasJumdata = true;
                }
            }

            public override IKrlIdentifier Id { get { return id; }}

            public override ImageSource Image { get { return SignalImage; } }

            /// <summary>
            /// For a signal named S this gives "S(SIGNAL)".
            /// </summary>
            public string Signature { get { return Id.Name + "(" + Type + ")"; } }
            public string Type { get { return "SIGNAL"; } }
        }

        public class VariableViewModel : IdentifiableViewModel
        {
            private static readonly BitmapImage FieldImage =
                new BitmapImage(new Uri("pack://application:,,,/BelneVel.Editors;component/Resources/field.png"));

            private readonly IKrlIdentifier id;

            /// <summary>
            /// The jump position is taken from the declaration's identifier whose name matches id
            /// case-insensitively under the current culture, not from id itself; if none matches
            /// the row has no jump data. The type text is supplied by the caller: GetName in source
            /// mode, ToKrl in dat mode.
            /// </summary>
            public VariableViewModel(IVariableDeclaration declaration, IKrlIdentifier id, string type)
            {
                var idOfDeclaration = declaration.GetIds().FirstOrDefault(
                                         x => x.Name.Equals(id.Name, StringComparison.CurrentCultureIgnoreCase));
                if (idOfDeclaration != null)
                {
                    ParsedFromLine = idOfDeclaration.Line;
                    ParsedFromColumn = idOfDeclaration.Column;
                    HasJumdata = true;
                }
                Type = type;
                this.id = id;
            }

            public override IKrlIdentifier Id { get { return id; } }

            public override ImageSource Image { get { return FieldImage; } }

            public string Signature { get { return Id.Name + "(" + Type + ")"; } }
            public string Type { get; private set; }
        }

        /// <summary>
        /// Decided once in the constructor from the path: dat files get variables only, everything
        /// else gets functions plus the variables of the selected function.
        /// </summary>
        private enum FileType
        {
            SrcOrSub,
            Dat
        }

        private readonly FileType fileType;
        /// <summary>
        /// Created lazily on first access and shared by all bars.
        /// </summary>
        private static BitmapImage datImage;
        private static BitmapImage sourceImage;
        /// <summary>
        /// Used only in dat mode; set by RefreshAvailableFunctions and OnModelChanged, and read by
        /// RefreshAvailableVariables.
        /// </summary>
        private IDeclarationList declarationList;
        private KrlEditor editor;
        /// <summary>
        /// Last caret line seen; starts at 0, so the first caret event on any other line counts as
        /// a line change.
        /// </summary>
        private int lastLine;
        private IOutputWindow logger;
        private FunctionViewModel selectedFunction;
        private IdentifiableViewModel selectedVariable;
        private ICommand switchModulePart;

        public event PropertyChangedEventHandler PropertyChanged;

        public static BitmapImage DatImage
        {
            get { return datImage ?? (datImage = new BitmapImage(new Uri("pack://application:,,,/BelneVel.Editors;component/Resources/DefaultIconDat.ico"))); }
        }

        public static BitmapImage SourceImage
        {
            get { return sourceImage ?? (sourceImage = new BitmapImage(new Uri("pack://application:,,,/BelneVel.Editors;component/Resources/DefaultIconSrc.ico"))); }
        }

        /// <summary>
        /// Starts collapsed; becomes visible on load, or after a model change, when the module has
        /// both a source and a dat part.
        /// </summary>
        private Visibility canSwitchParts = Visibility.Collapsed; 
        public Visibility CanSwitchParts { 
            get
            {
                return canSwitchParts;
            }
            set
            {
                if (canSwitchParts == value) return;
                canSwitchParts = value;
                FirePropertyChanged("CanSwitchParts");
            }
        }
        
        /// <summary>
        /// Zero in dat mode hides the function chooser; set once in the constructor and never
        /// announced as changed.
        /// </summary>
        public GridLength FunctionChooserWidth { get; set; }
        public ObservableCollection<FunctionViewModel> Functions { get; set; }

        /// <summary>
        /// The setter is the user-facing path: it ignores null and function-less items, then
        /// announces the change, moves the caret to the function and reloads its variables.
        /// Internal updates write the field directly instead so the caret is not yanked while the
        /// user types.
        /// </summary>
        public FunctionViewModel SelectedFunction
        {
            get { return selectedFunction; }
            set 
            {
                if (value == null || value.Function == null) return;

                if (selectedFunction == value) return;
                selectedFunction = value;
                FirePropertyChanged("SelectedFunction");
                JumpToSelectedFunction(selectedFunction);
                RefreshAvailableVariables();
            }
        }

        /// <summary>
        /// Null is accepted and only skips the jump; refresh code writes the field directly so
        /// filling the list does not move the caret.
        /// </summary>
        public IdentifiableViewModel SelectedVariable
        {
            get { return selectedVariable; }
            set
            {
                if (selectedVariable == value) return;
                selectedVariable = value;
                FirePropertyChanged("SelectedVariable");
                JumpToSelectedVariable(selectedVariable);
            }
        }

        /// <summary>
        /// Created on first use; its CanExecute is CanSwitchToOtherPart, so the button is enabled
        /// only when the other part exists.
        /// </summary>
        public ICommand SwitchModulePart
        {
            get 
            {
                return switchModulePart ??
                       (switchModulePart = new RelayCommand(SwitchToOtherPart, CanSwitchToOtherPart));
            }
        }

        /// <summary>
        /// Shows the part being switched to: the source icon while a dat file is open, the dat icon
        /// otherwise.
        /// </summary>
        public ImageSource SwitchModulePartIcon
        {
            get { return editor.FilePath.IsDatFile() ? SourceImage : DatImage; }
        }

        public string SwitchModulePartTooltip
        {
            get { return editor.FilePath.IsDatFile() ? BelneVel.Editors.Properties.Resources.MoveToSourceFile : BelneVel.Editors.Properties.Resources.MoveToDatFile; }
        }

        /// <summary>
        /// Fetched on first use and kept for later errors.
        /// </summary>
        public IOutputWindow TraceLogger
        {
            get { return logger ?? (logger = OutputWindow.GetInstance("BelneVel.Editors")); }
        }

        public ObservableCollection<IdentifiableViewModel> Variables { get; set; }

        /// <summary>
        /// The collections exist before InitializeComponent so the XAML bindings find them, and
        /// DataContext is the bar itself. Model change events are not subscribed here but in
        /// OnBarLoaded, once a module is found.
        /// </summary>
        public FunctionChooseBar(KrlEditor editor)
        {
            Functions = new ObservableCollection<FunctionViewModel>();
            Variables = new ObservableCollection<IdentifiableViewModel>();

            this.editor = editor;
            fileType = GetFileType(editor.FilePath);
           
            FunctionChooserWidth = (fileType == FileType.Dat) ? new GridLength(0) : new GridLength(1, GridUnitType.Star);

            Loaded += OnBarLoaded;
            editor.TextArea.Caret.PositionChanged += OnCaretOnPositionChanged;
            InitializeComponent();
            DataContext = this;
        }

        /// <summary>
        /// Detaches the caret and model handlers and drops the editor and collections so the bar no
        /// longer keeps the editor alive; unsubscribing a handler that was never added has no
        /// effect on a C# event.
        /// </summary>
        public void Dispose()
        {
            if (editor != null)
            {
                editor.TextArea.Caret.PositionChanged -= OnCaretOnPositionChanged;
                if (editor.KrlModelManager != null)
                {
                    editor.KrlModelManager.ModelChanged -= OnModelChanged;
                }
                editor = null;
            }

            if (Functions != null)
            {
                Functions.Clear();
                Functions = null;
            }

            if (Variables != null)
            {
                Variables.Clear();
                Variables = null;
            }

            selectedFunction = null;

            DataContext = null;
        }

        /// <summary>
        /// True only for a .src file whose module has a dat part, or a .dat file whose module has a
        /// source part, compared case-insensitively; any other extension, a missing module or
        /// missing editor services give false.
        /// </summary>
        private bool CanSwitchToOtherPart(object obj)
        {
            if (editor == null || editor.KrlModelManager == null || editor.EditorEnvironment == null) return false;

            string filePath = editor.FilePath;
            string extension = System.IO.Path.GetExtension(filePath);
            if (extension == null) return false;

            var module = editor.KrlModelManager.GetModule(filePath);
            if (module == null) return false;

            if (extension.Equals(".src", StringComparison.InvariantCultureIgnoreCase)) return module.HasDatFile();
            if (extension.Equals(".dat", StringComparison.InvariantCultureIgnoreCase)) return module.HasSourceFile();

            return false;
        }

        /// <summary>
        /// Strips the extension from the editor path, so "Prog.src" becomes "Prog", and compares
        /// that with the changed module's path case-insensitively. It runs before OnModelChanged's
        /// file check, so a change in the other part of the same module also updates the switch
        /// button.
        /// </summary>
        private void EnsureCanSwitchedState(ModelChangedEventArgs e)
        {
            if (e.ChangedModule == null || editor == null) return;
            var editorPath = editor.FilePath;

            var index = editorPath.LastIndexOf('.');
            var pathWithoutExtension = editorPath.Remove(index);

            if (pathWithoutExtension.Equals(e.ChangedModule.Path, StringComparison.InvariantCultureIgnoreCase))
            {
                if (e.ChangedModule.HasDatFile() && e.ChangedModule.HasSourceFile())
                {
                    CanSwitchParts = Visibility.Visible;
                }
                else
                {
                    CanSwitchParts = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// The handler is copied to a local first so an unsubscribe between the null check and the
        /// call cannot cause a null invocation.
        /// </summary>
        private void FirePropertyChanged(string name)
        {
            PropertyChangedEventHandler h = PropertyChanged;
            if (h != null) h(this, new PropertyChangedEventArgs(name));
        }

        private FileType GetFileType(string filePath)
        {
            return filePath.IsDatFile() ? FileType.Dat : FileType.SrcOrSub;
        }

        /// <summary>
        /// Puts the caret on the function's identifier and selects the whole name.
        /// </summary>
        private void JumpToSelectedFunction(FunctionViewModel function)
        {
            if (function == null || function.Function == null || function.Function.Id == null) return;

            var functionIdentifier = function.Function.Id;    
            var line = functionIdentifier.Line;
            var colum = functionIdentifier.Column;
            var length = functionIdentifier.Name.Length;
            
            MoveTo(line, colum, length);
        }

        /// <summary>
        /// Uses the position stored in the row rather than the identifier's own, since for
        /// variables that position comes from the matching declaration.
        /// </summary>
        private void JumpToSelectedVariable(IdentifiableViewModel variableViewModel)
        {
            if ( variableViewModel == null)
            {
                return;
            }

            // no jumpdata, no jump
            var variableId = variableViewModel.Id;
            if (variableId == null || !variableViewModel.HasJumdata)
            {
                return;
            }

            var line = variableViewModel.ParsedFromLine;
            var column = variableViewModel.ParsedFromColumn;
            var length = variableId.Name.Length;

            MoveTo(line, column, length);
        }

        /// <summary>
        /// Converts line and column to a document offset, sets the caret, scrolls the position into
        /// view, selects length characters from it and hands focus to the editor so the highlighted
        /// name is visible and active.
        /// </summary>
        private void MoveTo(int line, int column, int length)
        {
            var offset = editor.Document.GetOffset(line, column);
            editor.CaretOffset = offset;
            editor.ScrollTo(line, column);
            editor.Select(offset, length);
            editor.Focus();
        }

        /// <summary>
        /// If no model manager or module is found, the lists stay empty and model changes are never
        /// subscribed. Otherwise the field is set to the first function without jumping, and
        /// variables are read for it (or from the declaration list in dat mode, where Functions is
        /// empty).
        /// </summary>
        private void OnBarLoaded(object sender, RoutedEventArgs e)
        {
            if (editor.KrlModelManager != null)
            {
                var module = editor.KrlModelManager.GetModule(editor.FilePath);
                if (module != null)
                {
                    RefreshAvailableFunctions(editor.FilePath, module);
                    editor.KrlModelManager.ModelChanged += OnModelChanged;
                    selectedFunction = Functions.FirstOrDefault();
                    RefreshAvailableVariables();

                    if (module.HasDatFile() && module.HasSourceFile())
                    {
                        CanSwitchParts = Visibility.Visible;    
                    }
                }
            }
        }

        /// <summary>
        /// Caret moves within the same line are ignored; only a new line triggers reselection.
        /// </summary>
        private void OnCaretOnPositionChanged(object sender, EventArgs args)
        {
            if (lastLine != editor.TextArea.Caret.Line)
            {
                lastLine = editor.TextArea.Caret.Line;
                OnLineChanged(lastLine);
            }
        }

        /// <summary>
        /// In source mode the function enclosing the new line is stored directly and announced; the
        /// caret is already there, so no jump is made, and only the variable list is reloaded.
        /// </summary>
        private void OnLineChanged(int line)
        {
            if (fileType == FileType.Dat)
            {
                SelectedFunction = null;
                return;
            }

            FunctionViewModel selected;
            if (IsFunctionRefreshRequiredOnLineChange(line, out selected))
            {
                selectedFunction = selected;
                FirePropertyChanged("SelectedFunction");
                RefreshAvailableVariables();
            }
        }

        /// <summary>
        /// The event may be raised off the UI thread, so list updates run directly when on the
        /// dispatcher thread and are queued with BeginInvoke otherwise. In dat mode the declaration
        /// list is assigned before queuing so the queued refresh reads the new one.
        /// </summary>
        private void OnModelChanged(object sender, ModelChangedEventArgs e)
        {
            EnsureCanSwitchedState(e);

            if (editor == null) return;
            if (e.FilePath != editor.FilePath) return;

            if (fileType == FileType.SrcOrSub)
            {
                if (Dispatcher.CheckAccess())
                {
                    RefreshAvailableFunctions(e.FilePath, e.ChangedModule);
                    return;
                }

                Dispatcher.BeginInvoke(new Action<string, IKrlModule>(RefreshAvailableFunctions), e.FilePath, e.ChangedModule);
            }
            else
            {
                declarationList = e.ChangedModule.DeclarationList;

                if (Dispatcher.CheckAccess())
                {
                    RefreshAvailableVariables();
                    return;
                }

                Dispatcher.BeginInvoke(new Action(RefreshAvailableVariables));
            }
        }

        /// <summary>
        /// Only DocumentOpenFailedException is caught and shown as an info message with a
        /// user-friendly file name; other exceptions leave this method.
        /// </summary>
        private void OpenEditor(string path, NavigationInfo navigationInfo)
        {
            try
            {
                editor.EditorEnvironment.Open(path, navigationInfo);
            }
            catch (DocumentOpenFailedException)
            {
                string fileName = PathFormatter.GetUserfriendlyName(path);
                editor.EditorEnvironment.GetMessageBox().Show(
                    string.Format(BelneVel.Editors.Properties.Resources.FileCouldNotBeRead, fileName),
                    BelneVel.Editors.Properties.Resources.FileCouldNotBeReadShort, MessageType.Info);
            }
        }

        /// <summary>
        /// Source mode rebuilds every function row, then selects the function containing the caret
        /// line and reloads variables only if VariableRefreshRequired reports different
        /// declarations. Dat mode just stores the declaration list and reloads variables. Any
        /// exception is written to the trace logger instead of propagating.
        /// </summary>
        private void RefreshAvailableFunctions(string filePath, IKrlModule module)
        {
            if (module == null) return;
            
            try
            {
                if (fileType == FileType.SrcOrSub)
                {
                    Functions.Clear();
                    foreach (IKrlFunction function in module.SourceFile.GetFunctions())
                    {
                        Functions.Add(new FunctionViewModel(function));
                    }

                    // Select matching function
                    var current = module.SourceFile.GetFunction(editor.TextArea.Caret.Line);
                    var functionToSelect = Functions.FirstOrDefault(f => f.Function.Equals(current));
                    if (functionToSelect != null)
                    {
                        var needVariableRefresh = VariableRefreshRequired(selectedFunction == null
                                                                              ? null
                                                                              : selectedFunction.Function, functionToSelect.Function);
                        selectedFunction = functionToSelect;

                        if (needVariableRefresh)
                        {
                            RefreshAvailableVariables();
                        }
                    }
                    else
                    {
                        // The rows were just recreated, so the old selection is matched by name,
                        // ordinal and case-sensitive; with nothing selected before, the empty name
                        // is searched for, and with no match the field becomes null.
                        string nameToSelect = selectedFunction != null ? selectedFunction.Function.Name : string.Empty;
                        selectedFunction = Functions.FirstOrDefault(f => f.Function.Name.Equals(nameToSelect)); 
                    }
                    FirePropertyChanged("SelectedFunction");
                }
                else
                {
                    declarationList = module.DeclarationList;
                    RefreshAvailableVariables();
                }
            }
            catch (Exception ex)
            {
                TraceLogger.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Source mode takes each symbol table entry of the selected function that has a
        /// declaration, uses its first declaring identifier, and adds a row when the parent is a
        /// variable or signal declaration. Dat mode walks the file's declaration list. Errors are
        /// logged, leaving the list partly filled.
        /// </summary>
        private void RefreshAvailableVariables()
        {
            try
            {
                Variables.Clear();
                if (fileType == FileType.SrcOrSub)
                {
                    if (SelectedFunction != null)
                    {
                        foreach (SymbolTableEntry entry in SelectedFunction.Function.SymbolTable.Where(e => e.Declarations.Count > 0))
                        {
                            var id = entry.Declarations[0];
                            var variableDeclaration = id.Parent as IVariableDeclaration;
                            if (variableDeclaration != null)
                            {
                                Variables.Add(new VariableViewModel(variableDeclaration, id, variableDeclaration.Type.GetName()));
                            }

                            var signalDeclaration = id.Parent as IKrlSignalDeclaration;
                            if (signalDeclaration != null)
                            {
                                Variables.Add(new SignalViewModel(signalDeclaration));
                            }
                        }
                        // First row is selected without jumping; null when the function declares
                        // nothing.
                        selectedVariable = Variables.FirstOrDefault();
                        FirePropertyChanged("SelectedVariable");
                    }
                }
                else
                {
                    if (declarationList == null) return;

                    foreach (IKrlDeclaration declaration in declarationList)
                    {
                        var variable = declaration as IVariableDeclaration;
                        if (variable != null)
                        {
                            string type = variable.Type.ToKrl();

                            foreach (IKrlIdentifier identifier in variable.GetIds())
                            {
                                var variableId = identifier;
                                    // Necessary to avoid, that the last declared variable in the ForEach loop is taken
                                if (
                                    !Variables.Any(
                                        v => v.Id.Name.Equals(variableId.Name, StringComparison.CurrentCultureIgnoreCase)))
                                {
                                    // Only the first identifier with a given name, compared
                                    // case-insensitively under the current culture, gets a row;
                                    // later duplicates are skipped, while signal rows below are
                                    // added without this check.
                                    Variables.Add(new VariableViewModel(variable, identifier, type));
                                }
                            }
                        }

                        var signalDeclaration = declaration as IKrlSignalDeclaration;
                        if (signalDeclaration != null)
                        {
                            Variables.Add(new SignalViewModel(signalDeclaration));
                        }
                    }
                    // As in source mode, the first row is selected by field so loading does not
                    // move the caret.
                    selectedVariable = Variables.FirstOrDefault();
                    FirePropertyChanged("SelectedVariable");
                }
            }
            catch(Exception ex)
            {
                TraceLogger.Error(ex.ToString());
            }
        }

        /// <summary>
        /// This picks the last function, in list order, whose start line is not greater than the given
        /// line. It returns false when none qualifies or when that function is already selected, so
        /// callers skip the variable refresh.
        /// </summary>
        private bool IsFunctionRefreshRequiredOnLineChange(int line, out FunctionViewModel selected)
        {
            selected = null;
            foreach (FunctionViewModel function in Functions)
            {
                if (function.Function.Line > line)
                {
                    break;
                }
                selected = function;
            }
            if (selected == null) return false;
            return selected != selectedFunction;
        }

        /// <summary>
        /// Builds the sibling path by swapping the extension and opens it in the editor
        /// environment.
        /// </summary>
        private void SwitchToOtherPart(object obj)
        {
            string filePath = editor.FilePath;
            string extension = System.IO.Path.GetExtension(filePath);
            if (extension == null) return;

            // This branch returns before the two notifications below, so they fire only after the
            // .dat branch or for other extensions.
            if (extension.Equals(".src", StringComparison.InvariantCultureIgnoreCase))
            {
                OpenEditor(System.IO.Path.ChangeExtension(filePath, ".dat"), null);
                return;
            }
            else if (extension.Equals(".dat", StringComparison.InvariantCultureIgnoreCase))
            {
                OpenEditor(System.IO.Path.ChangeExtension(filePath, ".src"), null);
            }

            FirePropertyChanged("SwitchModulePartIcon");
            FirePropertyChanged("SwitchModulePartTooltip");
        }

        /// <summary>
        /// Reports a change when nothing was selected, when the names differ case-insensitively, or
        /// when any name declared in either symbol table has no declaration in the other. Example:
        /// old declares A and B, new declares only A, so B is missing and the result is true; the
        /// same name sets on both sides give false.
        /// </summary>
        private bool VariableRefreshRequired(IKrlFunction currentSelected, IKrlFunction functionToSelect)
        {
            if (currentSelected == null) return true;
            if (!string.Equals(currentSelected.Name, functionToSelect.Name, StringComparison.InvariantCultureIgnoreCase)) return true;

            var currentSelectedDeclarations = (from x in currentSelected.SymbolTable
                                               where x.ContainsDeclaration()
                                               select x.Declarations.First());

            foreach (var identifier in currentSelectedDeclarations)
            {
                if (!functionToSelect.SymbolTable.ContainsDeclaration(identifier.Name)) return true;   
            }

            var functionToSelectDeclarations = (from x in functionToSelect.SymbolTable
                                                where x.ContainsDeclaration()
                                                select x.Declarations.First());

            foreach (var identifier in functionToSelectDeclarations)
            {
                if (!currentSelected.SymbolTable.ContainsDeclaration(identifier.Name)) return true;
            }
            
            return false;
        }
    }
}
