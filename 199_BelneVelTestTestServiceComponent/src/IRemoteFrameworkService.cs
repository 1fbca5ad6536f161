/*
 * WCF contract for driving the host application: selecting the cell, a controller or a control
 * bar, reading the current editor, selection and main window handle, deleting controller
 * components or options, setting firmware versions, checking file existence, and reading or
 * writing editor text.
 */
using System;
using System.ServiceModel;

namespace BelneVel.Test.TestServiceComponent.Contracts;

[ServiceContract]
public interface IRemoteFrameworkService
{
  [OperationContract]
  bool DeleteControllerComponents(int index);

  [OperationContract]
  bool DeleteOption(int deviceControllerIndex, int optionPackageIndex);

  /// <summary>
  /// A nullable result gives a third outcome, null, beside true and false.
  /// </summary>
  [OperationContract]
  bool? FileExistsByIndex(int controllerindex, string path);

  [OperationContract]
  bool? FileExistsByName(string controllerName, string path);

  [OperationContract]
  EditorInfo GetCurrentEditor();

  /// <summary>
  /// The Obsolete attribute makes callers get a compile warning that points them to UI automation.
  /// </summary>
  [OperationContract]
  [Obsolete("Use the UIautomation features and not the facade ! ! !")]
  string GetKRLEditorText();

  /// <summary>
  /// nint is pointer-sized, so its width follows the process bitness.
  /// </summary>
  [OperationContract]
  nint GetMainWindowHandle();

  [OperationContract]
  bool IsReady();

  [OperationContract]
  void SelectCell();

  [OperationContract]
  void SelectControlBar(string name);

  [OperationContract]
  bool SelectController(int index);

  [OperationContract]
  string SelectedObjectName();

  [OperationContract]
  bool SetFirmwareVersion(int controllerIndex, string version);

  [OperationContract]
  [Obsolete("Use the UIautomation features and not the facade ! ! !")]
  void SetKRLEditorText(string text);
}
