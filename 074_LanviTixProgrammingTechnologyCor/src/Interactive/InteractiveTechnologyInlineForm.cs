/*
 * Presents an inline form as an editable property box. Motion forms get point, global, tool, base
 * and external-TCP descriptors, and the descriptors resolved from the form's own parameters follow
 * them. A parameter change, addition or removal calls UpdateEditor. UpdateEditor regenerates the
 * form's KRL code, writes it over the context's segment in the teach editor, and raises
 * PropertyCollectionChanged. Tool and base edits write both the index and the matching name with
 * the form's events paused, then regenerate once. Dispose detaches the form handlers and disposes
 * the disposable parameter descriptors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Landalia.Logging;
using LanviTix.Programming.TechnologyCore.Statements;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Programs;
using LanviTix.Properties;
using Landalia.TechnologyCore;
using TelveVo.Create3D;
namespace LanviTix.Programming.TechnologyCore.Interactive;

internal class InteractiveTechnologyInlineForm : IInteractiveInlineForm, IPropertyBox, IPropertyProvider, INotifyPropertyCollectionChanged, IDisposable, INamed
{
	private static readonly ILogger Logger = LoggerFactory.GetLogger(typeof(InteractiveTechnologyInlineForm));

	private readonly List<IPropertyDescriptor> frameDataProperties;

	private readonly IInlineForm inlineForm;

	private readonly List<IPropertyDescriptor> inlineFormProperties;

	/// <summary>
	/// Reentrancy guard: true only while UpdateEditor is generating and inserting code, so nested
	/// change notifications do not start a second generation.
	/// </summary>
	private bool codeGenerationRunning;

	private bool disposed;

	public string Name { get; set; }

	public IInteractiveInlineFormContext Context { get; }

	public IKrlTeachContext KrlTeachContext { get; }

	public ISelectionInfo SelectionInfo { get; set; }

	public event EventHandler PropertyCollectionChanged;

	public InteractiveTechnologyInlineForm(IKrlTeachContext krlTeachContext, IInteractiveInlineFormContext context)
	{
		KrlTeachContext = krlTeachContext ?? throw new ArgumentNullException("krlTeachContext");
		Context = context ?? throw new ArgumentNullException("context");
		inlineForm = context.InlineForm;
		// Both descriptor lists are built once here from the form's state at construction and are
		// not rebuilt later.
		frameDataProperties = new List<IPropertyDescriptor>(CreateFrameDataPropertyDescriptors());
		inlineFormProperties = new List<IPropertyDescriptor>(CreateInlineFormPropertyDescriptors());
		inlineForm.ParameterChanged += OnInlineFormParameterChanged;
		inlineForm.ParameterAdded += OnInlineFormParameterCountChanged;
		inlineForm.ParameterRemoved += OnInlineFormParameterCountChanged;
		Name = inlineForm.DisplayText;
	}

	public IEnumerable<IPropertyDescriptor> GetProperties()
	{
		foreach (IPropertyDescriptor frameDataProperty in frameDataProperties)
		{
			yield return frameDataProperty;
		}

		foreach (IPropertyDescriptor inlineFormProperty in inlineFormProperties)
		{
			yield return inlineFormProperty;
		}
	}

	public void Dispose()
	{
		Dispose(disposing: true);
		GC.SuppressFinalize(this);
	}

	/// <summary>
	/// Index 0 maps to an empty name, meaning no base, and controller bases are numbered from 1 in
	/// enumeration order; for example, bases A and B give {0:"", 1:"A", 2:"B"}.
	/// </summary>
	private IDictionary<int, string> ComputeBases()
	{
		Dictionary<int, string> dictionary = new Dictionary<int, string>();
		dictionary.Add(0, "");
		int baseIndex = 1;
		foreach (IRobotFrame @base in KrlTeachContext.RobotController.Bases)
		{
			dictionary.Add(baseIndex, ((INamed)@base).Name);
			baseIndex++;
		}
		return dictionary;
	}

	private IProgram GetGlobalPointsProgram()
	{
		IProgram originalProgram = KrlTeachContext.ActiveProgram.OriginalProgram;
		if (originalProgram == null)
		{
			return null;
		}
		return originalProgram.GetGlobalPointsProgram();
	}

	/// <summary>
	/// Yields entries in three groups. First come assignable positions of the current program
	/// sorted by name, where value and label are the same. Next come public positions of the global
	/// points program labelled "&lt;name&gt;". Last come public positions of other public programs
	/// labelled "&lt;name&gt; (program)". Yields nothing when there is no original program.
	/// </summary>
	private IEnumerable<AllowedValue> ComputeExistingPoints()
	{
		IProgram currentProgram = KrlTeachContext.ActiveProgram.OriginalProgram;
		if (currentProgram == null)
		{
			yield break;
		}
		foreach (IPositionFrame item in from p in ((IPositionFrameContainer)currentProgram).Positions
			where IsPositionAssignable(p)
			orderby ((INamed)p).Name
			select p)
		{
			yield return new AllowedValue(((INamed)item).Name, ((INamed)item).Name);
		}
		IProgram program = GetGlobalPointsProgram();
		if (program != null)
		{
			foreach (string publicPositionName in GetPublicPositionNames(program))
			{
				yield return new AllowedValue(publicPositionName, "<" + publicPositionName + ">");
			}
		}
		foreach (IProgram otherProgram in from p in GetPublicPrograms(currentProgram)
			where p != currentProgram && p != program
			select p)
		{
			foreach (string otherPositionName in GetPublicPositionNames(otherProgram))
			{
				yield return new AllowedValue(otherPositionName, "<" + otherPositionName + "> (" + ((INamed)otherProgram).Name + ")");
			}
		}
	}

	private IEnumerable<string> GetPublicPositionNames(IProgram program)
	{
		return from p in ((IPositionFrameContainer)program).Positions
			where IsPositionAssignable(p) && p.IsPublicPosition()
			orderby ((INamed)p).Name
			select ((INamed)p).Name;
	}

	/// <summary>
	/// Returns nothing for a null program; otherwise returns every program from GetAllPrograms that
	/// is flagged public.
	/// </summary>
	private IEnumerable<IProgram> GetPublicPrograms(IProgram program)
	{
		if (program == null)
		{
			yield break;
		}
		foreach (IProgram item in from p in program.GetAllPrograms()
			where p.IsPublic
			select p)
		{
			yield return item;
		}
	}

	/// <summary>
	/// Same numbering as ComputeBases: 0 is the empty entry and tools start at 1.
	/// </summary>
	private IDictionary<int, string> ComputeTools()
	{
		Dictionary<int, string> dictionary = new Dictionary<int, string>();
		dictionary.Add(0, "");
		int toolIndex = 1;
		foreach (IRobotFrame tool in KrlTeachContext.RobotController.Tools)
		{
			dictionary.Add(toolIndex, ((INamed)tool).Name);
			toolIndex++;
		}
		return dictionary;
	}

	/// <summary>
	/// Only motion forms get these descriptors; for any other form the sequence is empty.
	/// </summary>
	private IEnumerable<IPropertyDescriptor> CreateFrameDataPropertyDescriptors()
	{
		if (!(inlineForm is IMotionInlineForm))
		{
			yield break;
		}
		ICommandParameter pointNameParameter = inlineForm.GetParameter("PointName");
		string pointGroup;
		if (pointNameParameter == null)
		{
			pointGroup = null;
		}
		else
		{
			pointGroup = pointNameParameter.GetGroup();
		}
		// All frame descriptors share the point parameter's group as their category, or an empty
		// category when there is no group.
		string pointCategory = pointGroup ?? string.Empty;
		yield return PropertySetup.For<string>("Point", () => pointNameParameter.GetValue<string>(), SetPoint).WithDisplayName(pointNameParameter.GetDisplayName() ?? "Point").WithCategory(pointCategory)
			.SetAllowedValues(ComputeExistingPoints());
		if (inlineForm.ContainsParameter("IsGlobal"))
		{
			ICommandParameter parameter = inlineForm.GetParameter("IsGlobal");
			yield return PropertySetup.For<bool>("IsGlobalPoint", () => parameter.GetValue<bool>(), delegate(bool value)
			{
				parameter.Value = value;
			}).WithDisplayName(parameter.GetDisplayName() ?? "IsGlobalPoint").WithCategory(pointCategory);
		}
		ICommandParameter toolIndexParameter = inlineForm.GetParameter("ToolIndex");
		if (toolIndexParameter != null)
		{
			// Tool and Base carry a snapshot of the index and a change callback instead of a
			// getter and setter, so a change can also update the matching name parameter.
			yield return PropertySetup.For<int>("Tool").WithDisplayName(toolIndexParameter.GetDisplayName() ?? "Tool").WithCategory(pointCategory)
				.SetAllowedValues(GetAllowedValues(ComputeTools()))
				.WithValue(toolIndexParameter.Value)
				.OnPropertyValueChanged(OnToolChanged);
		}
		ICommandParameter baseIndexParameter = inlineForm.GetParameter("BaseIndex");
		if (baseIndexParameter != null)
		{
			yield return PropertySetup.For<int>("Base").WithDisplayName(baseIndexParameter.GetDisplayName() ?? "Base").WithCategory(pointCategory)
				.SetAllowedValues(GetAllowedValues(ComputeBases()))
				.WithValue(baseIndexParameter.Value)
				.OnPropertyValueChanged(OnBaseChanged);
		}
		ICommandParameter isExternalTcpParameter = inlineForm.GetParameter("IsExternalTcp");
		if (isExternalTcpParameter != null)
		{
			yield return PropertySetup.For<bool>("IsExternalTcpIdentifier", () => isExternalTcpParameter.GetValue<bool>(), delegate(bool v)
			{
				isExternalTcpParameter.Value = v;
			}).WithDisplayName(isExternalTcpParameter.GetDisplayName() ?? "Is external tcp").WithCategory(pointCategory);
		}
	}

	private IEnumerable<IPropertyDescriptor> CreateInlineFormPropertyDescriptors()
	{
		foreach (IPropertyDescriptor item in LanviTix.Programming.TechnologyCore.Statements.PropertiesResolverLogic.ResolveProperties(inlineForm.Parameters))
		{
			yield return item;
		}
	}

	/// <summary>
	/// The environment is committed only after generation succeeds and reverted when it fails; in
	/// that case the editor text is left untouched. An insertion failure is only logged, and the
	/// environment stays committed.
	/// </summary>
	private void GenerateAndInsertCode()
	{
		InteractiveInlineFormEnvironment interactiveInlineFormEnvironment = new InteractiveInlineFormEnvironment(KrlTeachContext.KrlModule);
		ICodeGeneratorResult codeGeneratorResult;
		try
		{
			codeGeneratorResult = inlineForm.GetCodeGenerator("krl").GenerateCode(interactiveInlineFormEnvironment);
			Logger.Debug("Interactive code generation was successful.");
			interactiveInlineFormEnvironment.Commit();
		}
		catch (Exception exception)
		{
			Logger.Error("Error generating inline form code", exception);
			interactiveInlineFormEnvironment.Revert();
			return;
		}
		try
		{
			KrlTeachContext.ReplaceCode(Context.Segment, codeGeneratorResult.Code);
			Logger.Debug("code was replaced successful.");
		}
		catch (Exception insertException)
		{
			Logger.Error("Error while inserting code", insertException);
		}
	}

	private IEnumerable<AllowedValue> GetAllowedValues(IDictionary<int, string> frames)
	{
		foreach (KeyValuePair<int, string> frame in frames)
		{
			yield return new AllowedValue(frame.Key, frame.Value);
		}
	}

	/// <summary>
	/// Help points are never offered. A joint position is offered only to PTP or relative PTP
	/// motions. Non-motion forms accept any position that is not a help point.
	/// </summary>
	private bool IsPositionAssignable(IPositionFrame position)
	{
		if (position.IsHelpPoint())
		{
			return false;
		}
		if (!(inlineForm is IMotionInlineForm motionInlineForm) || !position.IsJointsPosition())
		{
			return true;
		}
		return motionInlineForm.Motion == Motion.Ptp || motionInlineForm.Motion == Motion.PtpRelative;
	}

	private void OnBaseChanged(object newBaseIndex)
	{
		// The name map is rebuilt on every change, so the index is resolved against the
		// controller's current base list.
		IDictionary<int, string> dictionary = ComputeBases();
		int baseIndex = (int)newBaseIndex;
		bool enableRaisingEvents = inlineForm.EnableRaisingEvents;
		try
		{
			inlineForm.EnableRaisingEvents = false;
			inlineForm.SetParameterValue("BaseIndex", baseIndex);
			inlineForm.SetParameterValue("BaseName", dictionary[baseIndex]);
		}
		finally
		{
			inlineForm.EnableRaisingEvents = enableRaisingEvents;
			UpdateEditor();
		}
	}

	private void OnInlineFormParameterChanged(object sender, ParameterChangedEventArgs e)
	{
		Logger.Debug($"Parameter {e.ParameterFullName} changed from '{e.OldValue}' to '{e.NewValue}'");
		UpdateEditor();
	}

	private void OnInlineFormParameterCountChanged(object sender, ParameterEventArgs e)
	{
		UpdateEditor();
	}

	/// <summary>
	/// Mirrors OnBaseChanged for the ToolIndex/ToolName pair, looked up in ComputeTools.
	/// </summary>
	private void OnToolChanged(object newToolIndex)
	{
		IDictionary<int, string> dictionary = ComputeTools();
		int toolIndex = (int)newToolIndex;
		bool enableRaisingEvents = inlineForm.EnableRaisingEvents;
		try
		{
			inlineForm.EnableRaisingEvents = false;
			inlineForm.SetParameterValue("ToolIndex", toolIndex);
			inlineForm.SetParameterValue("ToolName", dictionary[toolIndex]);
		}
		finally
		{
			inlineForm.EnableRaisingEvents = enableRaisingEvents;
			UpdateEditor();
		}
	}

	private void SetPoint(string pointName)
	{
		inlineForm.SetParameterValue("PointName", pointName);
	}

	private void UpdateEditor()
	{
		if (!codeGenerationRunning)
		{
			// The form's handlers are detached before generation, so changes made while generating
			// do not call back into this method.
			inlineForm.ParameterChanged -= OnInlineFormParameterChanged;
			inlineForm.ParameterAdded -= OnInlineFormParameterCountChanged;
			inlineForm.ParameterRemoved -= OnInlineFormParameterCountChanged;
			codeGenerationRunning = true;
			GenerateAndInsertCode();
			codeGenerationRunning = false;
			this.PropertyCollectionChanged?.Invoke(this, EventArgs.Empty);
		}
	}

	/// <summary>
	/// Only descriptors from the inline-form list are disposed, and only on the first call with
	/// disposing true; disposed is set even when disposing is false.
	/// </summary>
	protected virtual void Dispose(bool disposing)
	{
		if (!disposed && disposing)
		{
			Logger.Debug("Disposing interactive inline form " + inlineForm.DisplayText);
			inlineForm.ParameterChanged -= OnInlineFormParameterChanged;
			inlineForm.ParameterAdded -= OnInlineFormParameterCountChanged;
			inlineForm.ParameterRemoved -= OnInlineFormParameterCountChanged;
			foreach (IDisposable item in from Value in inlineFormProperties.OfType<IDisposable>()
				select Value)
			{
				item.Dispose();
			}
		}
		disposed = true;
	}
}
