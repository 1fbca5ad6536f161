using System;
using PrimaryInterOp.Cross3Krc;
using System.Runtime.InteropServices;

namespace BelneVel.KrcFileLib.Implementation
{
  /// <summary>
  /// Cross3Krc Service provider for asynchronous access file stuff.
  /// </summary>
  public static class KRCAsyncFileCommands
  {
    /// <summary>
    /// Cached for the lifetime of the process once created, and shared by every Begin method in
    /// this class.
    /// </summary>
    private static ICKAsyncFile3 _asyncFile;
    /// <summary>
    /// The service is created lazily on first access. The factory is released as soon as the
    /// service has been obtained.
    /// </summary>
    private static ICKAsyncFile3 AsyncFile
    {
      get
      {
        if (_asyncFile == null)
        {
          // The factory is created from its COM class ID. Activation failures surface on the first
          // Begin call.
          var factory = (KrcServiceFactory)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("307230E1-B48F-11D4-B053-00A0D21AFA30")));
          // The result of GetService is cast directly, so a service without ICKAsyncFile3 throws
          // InvalidCastException here.
          _asyncFile = (ICKAsyncFile3)factory.GetService("WBC_KrcLib.AsyncFile", "KrcFileLib");
          // The factory is released right away because only the service reference is kept.
          Marshal.ReleaseComObject(factory);
        }
        return _asyncFile;
      }
    }

    #region Implementation of AsyncFile

    #region AsyncVersion

    #region Copy
    /// <summary>
    /// Starts a asynchronous call to copy a file.
    /// </summary>
    /// <param name="sourceName">The fullname of the file which should be copied.</param>
    /// <param name="destinationName">The fullname of the new file.</param>
    /// <param name="flags">Combination of flags.</param>
    /// <param name="callback">If the value is not <c>null</c> the provided method will be called on
    /// completion of the asynchronous operation.</param>
    /// <param name="asyncState">User defined object that will be passed to the invoced method.</param>
    /// <returns>An <see cref="System.IAsyncResult"/> object that represents the asynchronous operation.</returns>
    /// <exception cref="System.ArgumentException">If the value of <paramref name="flags"/> is invalid.</exception>
    public static IAsyncResult BeginCopy(string sourceName, string destinationName, CopyFlags flags, AsyncCallback callback, object asyncState)
    {
      // The result object is returned to the caller and also passed to the service as the callback
      // sink, whose OnCopy completes it.
      KRCFileAsyncResult result = new KRCFileAsyncResult(KRCFileAsyncResult.Commands.Copy, callback, asyncState);
      // The flags are passed as their integer value, so CopyFlags must match the service's flag
      // bits.
      AsyncFile.Copy(result, result.JobID, sourceName, destinationName, (int)flags);
      return result;
    }
    #endregion

    #region CopyFile2Mem
    /// <summary>
    /// Starts a asynchronous call to copy a file into the memory.
    /// </summary>
    /// <param name="sourceName">The full name of the file to be copied into the memory.</param>
    /// <param name="flags">Combination of flags.</param>
    /// <param name="callback">If the value is not <c>null</c> the provided method will be called on
    /// completion of the asynchronous operation.</param>
    /// <param name="asyncState">User defined object that will be passed to the invoced method.</param>
    /// <returns>An <see cref="System.IAsyncResult"/> object that represents the asynchronous operation.</returns>
    /// <exception cref="System.ArgumentException">If the value of <paramref name="flags"/> is invalid.</exception>
    /// <exception cref="System.ArgumentNullException">If <paramref name="sourceName"/> is <c>null</c>.</exception>
    public static IAsyncResult BeginCopyFile2Mem(string sourceName, CopyFlags flags, AsyncCallback callback, object asyncState)
    {
      // The file contents arrive later through OnCopyFile2Mem and are read by EndCopyFile2Mem.
      KRCFileAsyncResult result = new KRCFileAsyncResult(KRCFileAsyncResult.Commands.CopyFile2Mem, callback, asyncState);
      // The flags are passed as their integer value, so CopyFlags must match the service's flag
      // bits.
      AsyncFile.CopyFile2Mem(result, result.JobID, sourceName, (int)flags);
      return result;
    }
    #endregion

    #region CopyMem2File
    /// <summary>
    /// Starts a asynchronous call to copy memory into a file.
    /// </summary>
    /// <param name="contents">The file content to be copied. KRC files are encoded using the ISO-8859-1 encoding
    /// (on .NET'ese they're said to use CP28591 code page). This method would therefore silently change all characters not
    /// representable in ISO-8859-1 into a question mark.</param>
    /// <param name="destinationName">The full name for the new file.</param>
    /// <param name="flags">Combination of flags.</param>
    /// <param name="callback">If the value is not <c>null</c> the provided method will be called on
    /// completion of the asynchronous operation.</param>
    /// <param name="asyncState">User defined object that will be passed to the invoced method.</param>
    /// <returns>An <see cref="System.IAsyncResult"/> object that represents the asynchronous operation.</returns>
    /// <exception cref="System.ArgumentException">If the value of <paramref name="flags"/> is invalid.</exception>
    /// <exception cref="System.ArgumentNullException">If <paramref name="contents"/> is <c>null</c>.</exception>
    /// <exception cref="System.ArgumentException">If <paramref name="contents"/> is empty.</exception>
    public static IAsyncResult BeginCopyMem2File(byte[] contents, string destinationName, CopyFlags flags, AsyncCallback callback, object asyncState)
    {
      // Completion is signalled by OnCopyMem2File, with no result values.
      KRCFileAsyncResult result = new KRCFileAsyncResult(KRCFileAsyncResult.Commands.CopyMem2File, callback, asyncState);
      // The byte array is passed unchanged, so any re-encoding must already have been done by the
      // caller.
      AsyncFile.CopyMem2File(result, result.JobID, contents, destinationName, (int)flags);
      return result;
    }
    #endregion

    #region Create
    /// <summary>
    /// Starts a asynchronous call to create a folder, a file or a archive.
    /// </summary>
    /// <param name="fullName">The fullname of the new element.</param>
    /// <param name="type">ItemType e.g. <see cref="ItemTypes.File"/>.</param>
    /// <param name="modulePart">The file part to create. Valid only for 
    /// <see cref="ItemTypes.File"/>. See <see cref="ModuleParts"/>.</param>
    /// <param name="templateName">The name of te template to use.</param>
    /// <param name="createAlways">Force the creation of the item.</param>
    /// <param name="callback">If the value is not <c>null</c> the provided method will be called on
    /// completion of the asynchronous operation.</param>
    /// <param name="asyncState">User defined object that will be passed to the invoced method.</param>
    /// <returns>An <see cref="System.IAsyncResult"/> object that represents the asynchronous operation.</returns>
    /// <exception cref="System.ArgumentNullException">States that <paramref name="fullName"/> is <c>null</c>.</exception>
    /// <exception cref="System.ArgumentException"><paramref name="fullName"/> states an invalid path.
    /// Or States that the file described by <paramref name="fullName"/> can only
    /// be one of "program" (*.src), "data" (*.dat) or "line" (*.sub).</exception>
    /// <exception cref="System.ArgumentException">The value of <paramref name="modulePart"/>
    /// is not valid.</exception>
    /// <exception cref="System.ArgumentException">The state of the attributes of the element described by
    /// <paramref name="fullName"/> forbid the creation of a new item.</exception>
    /// <exception cref="System.ArgumentException">
    /// <para>For a new file (state of <paramref name="type"/> is <see cref="ItemTypes.File"/>) 
    /// an item with the same name already exists. Or a file with the name
    /// has no limit to file name length while the path of <paramref name="fullName"/> is longer 
    /// than 229 signs (can't be created).</para>
    /// <para>For a new directory, a directory with the same name already exists.</para>
    /// </exception>
    /// <exception cref="System.ArgumentNullException">The state of <paramref name="templateName"/> is invalid.</exception>
    /// <exception cref="System.InvalidOperationException">The first part of <paramref name="fullName"/> is missing.
    /// (See general introduction)</exception>
    /// <exception cref="System.InvalidOperationException">The file described by <paramref name="fullName"/>
    /// is too long.</exception>
    /// <exception cref="System.InvalidOperationException">The module described by <paramref name="fullName"/>
    /// is open (see <see cref="ICKFile.IsOpen" />).</exception>
    /// <exception cref="System.InvalidOperationException">The directory described by a part of <paramref name="fullName"/>
    /// does not exist.</exception>
    /// <exception cref="System.InvalidOperationException">Protection attributes.</exception>
    /// <exception cref="System.InvalidOperationException">Syntax error in file name.</exception>
    /// <exception cref="System.InvalidOperationException">The module described by <paramref name="fullName"/>
    /// is selected for editing.</exception>
    /// <exception cref="System.InvalidOperationException">Currently protected. (See general introduction)</exception>
    /// <exception cref="System.NotSupportedException">The directory described by a part of <paramref name="fullName"/>
    /// is locked.</exception>
    /// <exception cref="System.IO.IOException">The path in <paramref name="fullName"/> describes
    /// a non existing logical drive.</exception>

    public static IAsyncResult BeginCreate(string fullName, ItemTypes type, ModuleParts modulePart, string templateName, bool createAlways, AsyncCallback callback, object asyncState)
    {
      // Completion is signalled by OnCreate, with no result values.
      KRCFileAsyncResult result = new KRCFileAsyncResult(KRCFileAsyncResult.Commands.Create, callback, asyncState);
      // Both enum casts rely on ItemTypes matching EKItemType and ModuleParts matching
      // EKModulePart numerically.
      AsyncFile.Create(result, result.JobID, fullName, (EKItemType)type, (EKModulePart)modulePart, templateName, createAlways);
      return result;
    }
    #endregion

    #region Delete2
    /// <summary>
    /// Starts a asynchronous call to delete a file, a directory and a archive.
    /// </summary>
    /// <param name="fullName">The fullname of a file, a directory or a archive.</param>
    /// <param name="deleteAlways">Delete the directory even it is not empty.</param>
    /// <param name="callback">If the value is not <c>null</c> the provided method will be called on
    /// completion of the asynchronous operation.</param>
    /// <param name="asyncState">User defined object that will be passed to the invoced method.</param>
    /// <returns>An <see cref="System.IAsyncResult"/> object that represents the asynchronous operation.</returns>
    /// <exception cref="System.ArgumentNullException">States that <paramref name="fullName"/> is <c>null</c>.</exception>
    /// <exception cref="System.ArgumentException">States that <paramref name="fullName"/>
    /// is invalid.</exception>
    /// <exception cref="System.NotSupportedException">Currently protected. (See general introduction)</exception>
    /// <exception cref="System.InvalidOperationException">Selected (see <see cref="ICKFile.IsSelected" />).</exception>
    /// <exception cref="System.InvalidOperationException">Externally locked. (See general introduction)</exception>
    /// <exception cref="System.ArgumentException">The archive identified from the first part of
    /// <paramref name="fullName"/> does not exist.</exception>
    /// <exception cref="System.ArgumentException">The state of protection attributes block the deletion of
    /// the element described by <paramref name="fullName"/>.</exception>
    /// <exception cref="System.IO.IOException">The directory identified from the first part of 
    /// <paramref name="fullName"/> does not exist.</exception>
    /// <exception cref="System.InvalidOperationException">Module open.</exception>
    /// <exception cref="System.InvalidOperationException">Module synchronized.</exception>
    /// <exception cref="System.InvalidOperationException">Module being synchronized.</exception>
    /// <exception cref="System.ArgumentException"><paramref name="fullName"/> is a directory name but 
    /// <paramref name="deleteAlways"/> is <c>false</c> and the directory is not empty.</exception>
    public static IAsyncResult BeginDelete(string fullName, bool deleteAlways, AsyncCallback callback, object asyncState)
    {
      // true maps to DeleteFlags.DeleteAlways and false maps to DeleteFlags.None, so both
      // overloads share one path.
      DeleteFlags flags = deleteAlways ? DeleteFlags.DeleteAlways : DeleteFlags.None;
      // Both overloads produce the Delete command tag, so either one is ended with EndDelete.
      return BeginDelete(fullName, flags, callback, asyncState);
    }

    /// <summary>
    /// Starts a asynchronous call to delete a file, a directory and a archive.
    /// </summary>
    /// <param name="fullName">The fullname of a file, a directory or a archive.</param>
    /// <param name="flags">Options.</param>
    /// <param name="callback">If the value is not <c>null</c> the provided method will be called on
    /// completion of the asynchronous operation.</param>
    /// <param name="asyncState">User defined object that will be passed to the invoced method.</param>
    /// <returns>An <see cref="System.IAsyncResult"/> object that represents the asynchronous operation.</returns>
    /// <exception cref="System.ArgumentNullException">States that <paramref name="fullName"/> is <c>null</c>.</exception>
    /// <exception cref="System.ArgumentException">States that <paramref name="fullName"/>
    /// is invalid.</exception>
    /// <exception cref="System.NotSupportedException">Currently protected. (See general introduction)</exception>
    /// <exception cref="System.InvalidOperationException">Selected (see <see cref="ICKFile.IsSelected" />).</exception>
    /// <exception cref="System.InvalidOperationException">Externally locked. (See general introduction)</exception>
    /// <exception cref="System.ArgumentException">The archive identified from the first part of
    /// <paramref name="fullName"/> does not exist.</exception>
    /// <exception cref="System.ArgumentException">The state of protection attributes block the deletion of
    /// the element described by <paramref name="fullName"/>.</exception>
    /// <exception cref="System.ArgumentException">The directory identified by the first part 
    /// of <paramref name="fullName"/> does not exist.</exception>
    /// <exception cref="System.InvalidOperationException">Module open.</exception>
    /// <exception cref="System.InvalidOperationException">Module synchronized.</exception>
    /// <exception cref="System.InvalidOperationException">Module being synchronized.</exception>
    /// <exception cref="System.IO.IOException">
    /// <para><paramref name="fullName"/> is a directory name but 
    /// <paramref name="flags"/> is 0 and the directory is not empty.</para>
    /// </exception>
    public static IAsyncResult BeginDelete(string fullName, DeleteFlags flags, AsyncCallback callback, object asyncState)
    {
      // The tag is Delete, while the service call below is Delete2.
      KRCFileAsyncResult result = new KRCFileAsyncResult(KRCFileAsyncResult.Commands.Delete, callback, asyncState);
      // The flags are passed as their integer value, so DeleteFlags must match the service's flag
      // bits.
      AsyncFile.Delete2(result, result.JobID, fullName, (int)flags);
      return result;
    }
    #endregion
   
    #region GetFullName
    /// <summary>
    /// Starts a asynchronous call to get the full name of an item.
    /// </summary>
    /// <param name="krcName">Item name without the type e.g. "Module1".</param>
    /// <param name="callback">If the value is not <c>null</c> the provided method will be called on
    /// completion of the asynchronous operation.</param>
    /// <param name="asyncState">User defined object that will be passed to the invoced method.</param>
    /// <returns>An <see cref="System.IAsyncResult"/> object that represents the asynchronous operation.</returns>
    /// <exception cref="System.ArgumentNullException">States that <paramref name="krcName"/> is <c>null</c>.</exception>
    /// <exception cref="System.ArgumentException">States that the value of <paramref name="krcName"/>
    /// is invalid.</exception>
    /// <exception cref="System.IO.IOException">States that the path described by 
    /// <paramref name="krcName"/> or a partial path, has not been found.</exception>
    public static IAsyncResult BeginGetFullName(string krcName, AsyncCallback callback, object asyncState)
    {
      // The full name arrives later through OnGetFullName.
      KRCFileAsyncResult result = new KRCFileAsyncResult(KRCFileAsyncResult.Commands.GetFullName, callback, asyncState);
      // Completion is signalled by OnGetFullName, which stores the name at index 0.
      AsyncFile.GetFullName(result, result.JobID, krcName);
      return result;
    }
    #endregion

    #region GetKrcName
    /// <summary>
    /// Starts a asynchronous call to get the proper name on the robot of the item.
    /// </summary>
    /// <param name="fullName">The full name of an item.</param>
    /// <param name="callback">If the value is not <c>null</c> the provided method will be called on
    /// completion of the asynchronous operation.</param>
    /// <param name="asyncState">User defined object that will be passed to the invoced method.</param>
    /// <returns>An <see cref="System.IAsyncResult"/> object that represents the asynchronous operation.</returns>
    /// <exception cref="System.ArgumentNullException">States that <paramref name="fullName"/> is <c>null</c>.</exception>
    /// <exception cref="System.ArgumentException">States that <paramref name="fullName"/>
    /// is invalid.</exception>
    /// <exception cref="System.IO.IOException">States that the path described by <paramref name="fullName"/>
    /// or a partial path, has not been found.</exception>
    public static IAsyncResult BeginGetKrcName(string fullName, AsyncCallback callback, object asyncState)
    {
      // The name arrives later through OnGetKrcName.
      KRCFileAsyncResult result = new KRCFileAsyncResult(KRCFileAsyncResult.Commands.GetKrcName, callback, asyncState);
      // Completion is signalled by OnGetKrcName, which stores the name at index 0.
      AsyncFile.GetKrcName(result, result.JobID, fullName);
      return result;
    }
    #endregion

    #region GetProperties
    /// <summary>
    /// Starts a asynchronous call to get the properties of an item.
    /// </summary>
    /// <param name="name">Name of the item (with type).</param>
    /// <param name="mask">Configure the properties to be read. See <see cref="ItemPropertyFlags"/>.</param>
    /// <param name="callback">If the value is not <c>null</c> the provided method will be called on
    /// completion of the asynchronous operation.</param>
    /// <param name="asyncState">User defined object that will be passed to the invoced method.</param>
    /// <returns>An <see cref="System.IAsyncResult"/> object that represents the asynchronous operation.</returns>
    /// <exception cref="System.ArgumentNullException">States that <paramref name="name"/> is <c>null</c>.</exception>
    /// <exception cref="System.ArgumentException">States that the value of <paramref name="name"/>
    /// is invalid.</exception>
    /// <exception cref="System.ArgumentException"><paramref name="mask"/> hasn't a valid value.</exception>
    public static IAsyncResult BeginGetProperties(string name, ItemPropertyFlags mask, AsyncCallback callback, object asyncState)
    {
      // OnGetProperties builds one ItemProperties and stores it at index 0.
      KRCFileAsyncResult result = new KRCFileAsyncResult(KRCFileAsyncResult.Commands.GetProperties, callback, asyncState);
      // The mask is passed as an integer, so ItemPropertyFlags must match the service's bits.
      AsyncFile.GetProperties(result, result.JobID, name, (int)mask);
      return result;
    }
    #endregion

    #region Move
    /// <summary>
    /// Starts a asynchronous call to move or rename a folder or file.
    /// </summary>
    /// <param name="sourceName">Full name of the source item.</param>
    /// <param name="destinationName">Full name of the target item.</param>
    /// <param name="flags">Options.</param>
    /// <param name="callback">If the value is not <c>null</c> the provided method will be called on
    /// completion of the asynchronous operation.</param>
    /// <param name="asyncState">User defined object that will be passed to the invoced method.</param>
    /// <returns>An <see cref="System.IAsyncResult"/> object that represents the asynchronous operation.</returns>
    /// <exception cref="System.ArgumentNullException">States that <paramref name="sourceName"/> or 
    /// <paramref name="destinationName"/> is <c>null</c>.</exception>
    /// <exception cref="System.ArgumentException">States that a value of <paramref name="sourceName"/>
    /// is invalid.</exception>
    /// <exception cref="System.ArgumentException">States that a value of <paramref name="destinationName"/>
    /// is syntactically incorrect.</exception>
    /// <exception cref="System.ArgumentException">The combinations of <paramref name="sourceName"/> and
    /// <paramref name="destinationName"/> is not allowed (relationship of file, directory and archive).</exception>
    /// <exception cref="System.InvalidOperationException">The directory described by the first part of
    /// <paramref name="sourceName"/> does not exist.</exception>
    /// <exception cref="System.InvalidOperationException">Synchronisation error. (See general introduction)</exception>
    /// <exception cref="System.InvalidOperationException">Desired operation is not possible because
    /// of the actual state. ).</exception>
    /// <exception cref="System.InvalidOperationException">The file described by <paramref name="sourceName"/>
    /// is externally locked. (See general introduction)</exception>
    /// <exception cref="System.IO.IOException">Description references a non-existing logical drive in the path.</exception>
    /// <exception cref="System.InvalidOperationException">First part of<paramref name="destinationName"/>
    /// does not match the part of <paramref name="sourceName"/> describing the path.</exception>
    /// <exception cref="System.InvalidOperationException">External protection mechanism.
    /// (See general introduction)</exception>
    /// <exception cref="System.InvalidOperationException">File or directory is in IRC-Mode.</exception>
    /// <exception cref="System.InvalidOperationException">Action would result in update of
    /// nonupdatearchives.</exception>
    /// <exception cref="System.ArgumentException">Attribute state of <paramref name="sourceName"/>
    /// does not allow the desired operation.</exception>
    /// <exception cref="System.InvalidOperationException">Only for rename of a directory.
    /// The target directory <paramref name="destinationName"/> is not empty.
    /// (See general introduction)</exception>
    /// <exception cref="System.IO.DirectoryNotFoundException">Only for rename of a directory.
    /// The second part of <paramref name="destinationName"/> does not equal the second
    /// part of <paramref name="sourceName"/>.</exception>
    /// <exception cref="System.InvalidOperationException">Only for rename of a directory.
    /// Directory is locked.</exception>
    /// <exception cref="System.ArgumentException">Only move of a file.
    /// Second part of <paramref name="destinationName"/> is missing.</exception>
    /// <exception cref="System.ApplicationException">Only move of a file.
    /// Target directory does not exist.</exception>
    /// <exception cref="System.ArgumentException">Only move of a file.
    /// One of source or target is in an archive.</exception>
    public static IAsyncResult BeginMove(string sourceName, string destinationName, CopyFlags flags, AsyncCallback callback, object asyncState)
    {
      // Completion is signalled by OnMove, with no result values.
      KRCFileAsyncResult result = new KRCFileAsyncResult(KRCFileAsyncResult.Commands.Move, callback, asyncState);
      // Move uses the CopyFlags type for its options.
      AsyncFile.Move(result, result.JobID, sourceName, destinationName, (int)flags);
      return result;
    }
    #endregion

    #region NameList
    /// <summary>
    /// Starts a asynchronous call to get the names of all items identified by the query.
    /// </summary>
    /// <param name="path">Path of the search directory.</param>
    /// <param name="type">Type of the item to search for. Possibly used to indicate the search
    /// result.</param>
    /// <param name="flags">Filtering, options for search and piggyback informations.</param>
    /// <param name="callback">If the value is not <c>null</c> the provided method will be called on
    /// completion of the asynchronous operation.</param>
    /// <param name="asyncState">User defined object that will be passed to the invoced method.</param>
    /// <returns>An <see cref="System.IAsyncResult"/> object that represents the asynchronous operation.</returns>
    /// <exception cref="System.ArgumentNullException">States that <paramref name="path"/> is <c>null</c>.</exception>
    /// <exception cref="System.ArgumentException">States that the value of <paramref name="path"/>
    /// is invalid.</exception>
    /// <exception cref="System.ArgumentException">The path identifies a part of the roboter file structure
    /// that does not support the query.</exception>
    /// <exception cref="System.ArgumentException"><paramref name="type"/> does not
    /// have a valid value.</exception>
    /// <exception cref="System.ArgumentException"><paramref name="flags"/> does not
    /// have a valid combination of flags.</exception>
    public static IAsyncResult BeginNameList(string path, ItemTypes type, ItemListFlags flags, AsyncCallback callback, object asyncState)
    {
      // OnNameList stores two results, the names at index 0 and the infos at index 1.
      KRCFileAsyncResult result = new KRCFileAsyncResult(KRCFileAsyncResult.Commands.NameList, callback, asyncState);
      // Both the type and the flags are passed as integers, so their enums must match the
      // service's values.
      AsyncFile.NameList(result, result.JobID, path, (int)type, (int)flags);
      return result;
    }
    #endregion

    #region Restore
    /// <summary>
    /// Starts a asynchronous call to restore an archive.
    /// </summary>
    /// <param name="archiveFileName">Full name of the backup file.</param>
    /// <param name="callback">If the value is not <c>null</c> the provided method will be called on
    /// completion of the asynchronous operation.</param>
    /// <param name="asyncState">User defined object that will be passed to the invoced method.</param>
    /// <returns>An <see cref="System.IAsyncResult"/> object that represents the asynchronous operation.</returns>
    /// <exception cref="System.ArgumentNullException">States that <paramref name="archiveFileName"/> is null.</exception>
    /// <exception cref="System.ArgumentException">States that the value of <paramref name="archiveFileName"/>
    /// is invalid.</exception>
    /// <exception cref="System.IO.IOException">Unrecoverably failed during removal of an existing directory.</exception>
    /// <exception cref="UnauthorizedAccessException">File access not permitted.</exception>
    /// <exception cref="System.ArgumentException">Argument path describes an invalid path.</exception>
    public static IAsyncResult BeginRestore(string archiveFileName, AsyncCallback callback, object asyncState)
    {
      // Completion is signalled by OnRestore, with no result values.
      KRCFileAsyncResult result = new KRCFileAsyncResult(KRCFileAsyncResult.Commands.Restore, callback, asyncState);
      // The archive path is passed unchanged, and the service validates it.
      AsyncFile.Restore(result, result.JobID, archiveFileName);
      return result;
    }
    #endregion

    #region SetAttribute
    /// <summary>
    /// Starts a asynchronous call to set the attributes for a file, a directory or an archive.
    /// </summary>
    /// <param name="fullName">Full name of a narchive, a file or a directory.</param>
    /// <param name="attibutes">Attribute(s) to set. See <see cref="ItemAttributes"/></param>
    /// <param name="mask">Mask for the desired operations on the attribute(s). See <see cref="ItemAttributes"/></param>
    /// <param name="callback">If the value is not <c>null</c> the provided method will be called on
    /// completion of the asynchronous operation.</param>
    /// <param name="asyncState">User defined object that will be passed to the invoced method.</param>
    /// <returns>An <see cref="System.IAsyncResult"/> object that represents the asynchronous operation.</returns>
    /// <exception cref="System.ArgumentNullException">States that <paramref name="fullName"/> is <c>null</c>.</exception>
    /// <exception cref="System.ArgumentException">States that the value of <paramref name="fullName"/>
    /// is invalid.</exception>
    /// <exception cref="System.InvalidOperationException">The path identifies a part of the roboter file structure
    /// that does not support the query.</exception>
    /// <exception cref="System.InvalidOperationException">Attributes are external protected.
    /// (See general introduction)</exception>
    /// <exception cref="System.IO.IOException">The directory described by the first part of 
    /// <paramref name="fullName"/> does not exist.</exception>
    /// <exception cref="System.ArgumentException">Mode or attribute are not possible.</exception>
    public static IAsyncResult BeginSetAttribute(string fullName, ItemAttributes attibutes, ItemAttributes mask, AsyncCallback callback, object asyncState)
    {
      // Completion is signalled by OnSetAttribute, with no result values.
      KRCFileAsyncResult result = new KRCFileAsyncResult(KRCFileAsyncResult.Commands.SetAttribute, callback, asyncState);
      // Both the attributes and the mask are cast to int. Bits set in the mask select which
      // attributes the call applies.
      AsyncFile.SetAttribute(result, result.JobID, fullName, (int)attibutes, (int)mask);
      return result;
    }
    #endregion

    #region SynchronizeMirror
    /// <summary>
    /// Starts a asynchronous call to copy all KRC programs from C:\KRC\ROBOTER to D:\KRC\ROBOTER.
    /// </summary>
    /// <param name="callback">If the value is not <c>null</c> the provided method will be called on
    /// completion of the asynchronous operation.</param>
    /// <param name="asyncState">User defined object that will be passed to the invoced method.</param>
    /// <returns>An <see cref="System.IAsyncResult"/> object that represents the asynchronous operation.</returns>
    public static IAsyncResult BeginSynchronizeMirror(AsyncCallback callback, object asyncState)
    {
      // This job takes no arguments. Only its completion is reported.
      KRCFileAsyncResult result = new KRCFileAsyncResult(KRCFileAsyncResult.Commands.SynchronizeMirror, callback, asyncState);
      // Completion is signalled by OnSynchronizeMirror, with no result values.
      AsyncFile.SynchronizeMirror(result, result.JobID);
      return result;
    }
    #endregion

    #region EndXXX
    #region Copy
    /// <summary>
    /// Ends the asynchronous call to copy a file.
    /// </summary>
    /// <param name="asyncResult"><see cref="System.IAsyncResult"/> object returned by the <see cref="BeginCopy"/> method.</param>
    /// <exception cref="System.InvalidOperationException">EndXXX called twice.</exception>
    /// <exception cref="System.ArgumentException">This method was called with the wrong <see cref="System.IAsyncResult"/></exception>
    /// <exception cref="System.ArgumentNullException"><c>asyncResult</c> is null</exception>
    public static void EndCopy(IAsyncResult asyncResult)
    {
      // This call blocks until the copy has completed and rethrows any recorded error.
      KRCFileAsyncResult.CheckEndCommand(KRCFileAsyncResult.Commands.Copy, asyncResult);
    }
    #endregion
    #region CopyFile2Mem
    /// <summary>
    /// Ends a asynchronous call to copy a file into the memory.
    /// </summary>
    /// <param name="asyncResult"><see cref="System.IAsyncResult"/> object returned by the <see cref="BeginCopyFile2Mem"/> method.</param>
    /// <returns>The contents of the copied file. KRC files are encoded using the ISO-8859-1 encoding
    /// (on .NET'ese they're said to use CP28591 code page).</returns>
    /// <exception cref="System.InvalidOperationException">EndXXX called twice.</exception>
    /// <exception cref="System.ArgumentException">This method was called with the wrong <see cref="System.IAsyncResult"/></exception>
    /// <exception cref="System.ArgumentNullException"><c>asyncResult</c> is null</exception>
    public static Byte[] EndCopyFile2Mem(IAsyncResult asyncResult)
    {
      // The check must pass first, because Results is only filled by OnCopyFile2Mem.
      KRCFileAsyncResult.CheckEndCommand(KRCFileAsyncResult.Commands.CopyFile2Mem, asyncResult);
      // The cast assumes the variant delivered by the service is a byte array.
      return (byte[])((KRCFileAsyncResult)asyncResult).Results[0];
    }
    #endregion
    #region CopyMem2File
    /// <summary>
    /// Ends the asynchronous call to copy memory into a file.
    /// </summary>
    /// <param name="asyncResult"><see cref="System.IAsyncResult"/> object returned by the <see cref="BeginCopyMem2File"/> method.</param>
    /// <exception cref="System.InvalidOperationException">EndXXX called twice.</exception>
    /// <exception cref="System.ArgumentException">This method was called with the wrong <see cref="System.IAsyncResult"/></exception>
    /// <exception cref="System.ArgumentNullException"><c>asyncResult</c> is null</exception>
    public static void EndCopyMem2File(IAsyncResult asyncResult)
    {
      // This call blocks until completion and rethrows any recorded error.
      KRCFileAsyncResult.CheckEndCommand(KRCFileAsyncResult.Commands.CopyMem2File, asyncResult);
    }
    #endregion
    #region Create
    /// <summary>
    /// Ends the asynchronous call to create a folder, a file or a archive.
    /// </summary>
    /// <param name="asyncResult"><see cref="System.IAsyncResult"/> object returned by the <see cref="BeginCreate"/> method.</param>
    /// <exception cref="System.InvalidOperationException">EndXXX called twice.</exception>
    /// <exception cref="System.ArgumentException">This method was called with the wrong <see cref="System.IAsyncResult"/>.</exception>
    /// <exception cref="System.ArgumentNullException"><c>asyncResult</c> is null.</exception>
    public static void EndCreate(IAsyncResult asyncResult)
    {
      // This call blocks until completion and rethrows any recorded error.
      KRCFileAsyncResult.CheckEndCommand(KRCFileAsyncResult.Commands.Create, asyncResult);
    }
    #endregion
    #region Delete
    /// <summary>
    /// Ends the asynchronous call to delete a file, a directory and a archive.
    /// </summary>
    /// <param name="asyncResult"><see cref="System.IAsyncResult"/> object returned by the <see cref="BeginDelete"/> method.</param>
    /// <exception cref="System.InvalidOperationException">EndXXX called twice.</exception>
    /// <exception cref="System.ArgumentException">This method was called with the wrong <see cref="System.IAsyncResult"/>.</exception>
    /// <exception cref="System.ArgumentNullException"><c>asyncResult</c> is null.</exception>
    public static void EndDelete(IAsyncResult asyncResult)
    {
      // Both BeginDelete overloads are ended here.
      KRCFileAsyncResult.CheckEndCommand(KRCFileAsyncResult.Commands.Delete, asyncResult);
    }
    #endregion
    #region GetFullName
    /// <summary>
    ///  Ends the asynchronous call to get the full name of an item.
    /// </summary>
    /// <param name="asyncResult"><see cref="System.IAsyncResult"/> object returned by the <see cref="BeginGetFullName"/> method.</param>
    /// <returns>The full name of the item identified by <paramref name="krcName"/> at <see cref="BeginGetFullName"/>. 
    /// Or string.Empty if the item hasn't been found.</returns>
    /// <exception cref="System.InvalidOperationException">EndXXX called twice.</exception>
    /// <exception cref="System.ArgumentException">This method was called with the wrong <see cref="System.IAsyncResult"/>.</exception>
    /// <exception cref="System.ArgumentNullException"><c>asyncResult</c> is null.</exception>
    public static string EndGetFullName(IAsyncResult asyncResult)
    {
      // This call blocks until OnGetFullName has stored the name.
      KRCFileAsyncResult.CheckEndCommand(KRCFileAsyncResult.Commands.GetFullName, asyncResult);
      // Index 0 holds the string exactly as the service delivered it.
      return (string)((KRCFileAsyncResult)asyncResult).Results[0];
    }
    #endregion
    #region GetKrcName
    /// <summary>
    /// Ends the asynchronous call to get the proper name on the robot of the item.
    /// </summary>
    /// <param name="asyncResult"><see cref="System.IAsyncResult"/> object returned by the <see cref="BeginGetKrcName"/> method.</param>
    /// <returns>The proper name on the roboter for the item identified by <paramref name="fullName"/>
    /// at <see cref="BeginGetKrcName"/>. Or <c>string.Empty</c> if the item hasn't been found.</returns>
    /// <exception cref="System.InvalidOperationException">EndXXX called twice.</exception>
    /// <exception cref="System.ArgumentException">This method was called with the wrong <see cref="System.IAsyncResult"/>.</exception>
    /// <exception cref="System.ArgumentNullException"><c>asyncResult</c> is null.</exception>
    public static string EndGetKrcName(IAsyncResult asyncResult)
    {
      // This call blocks until OnGetKrcName has stored the name.
      KRCFileAsyncResult.CheckEndCommand(KRCFileAsyncResult.Commands.GetKrcName, asyncResult);
      // Index 0 holds the string exactly as the service delivered it.
      return (string)((KRCFileAsyncResult)asyncResult).Results[0];
    }
    #endregion
    #region GetProperties
    /// <summary>
    /// Ends the asynchronous call to get the properties of an item.
    /// </summary>
    /// <param name="asyncResult"><see cref="System.IAsyncResult"/> object returned by the <see cref="BeginGetProperties"/> method.</param>
    /// <returns>Properties of the item identified by <paramref name="name"/> at 
    /// <see cref="BeginGetProperties"/> and featured by <paramref name="mask"/>.</returns>
    /// <exception cref="System.InvalidOperationException">EndXXX called twice.</exception>
    /// <exception cref="System.ArgumentException">This method was called with the wrong <see cref="System.IAsyncResult"/>.</exception>
    /// <exception cref="System.ArgumentNullException"><c>asyncResult</c> is null.</exception>
    public static ItemProperties EndGetProperties(IAsyncResult asyncResult)
    {
      // This call blocks until OnGetProperties has built the properties object.
      KRCFileAsyncResult.CheckEndCommand(KRCFileAsyncResult.Commands.GetProperties, asyncResult);
      // Index 0 holds the ItemProperties instance built in the callback.
      return (ItemProperties)((KRCFileAsyncResult)asyncResult).Results[0];
    }
    #endregion
    #region Move
    /// <summary>
    /// Ends the asynchronous call to move or rename a folder or file.
    /// </summary>
    /// <param name="asyncResult"><see cref="System.IAsyncResult"/> object returned by the <see cref="BeginMove"/> method.</param>
    /// <exception cref="System.InvalidOperationException">EndXXX called twice.</exception>
    /// <exception cref="System.ArgumentException">This method was called with the wrong <see cref="System.IAsyncResult"/>.</exception>
    /// <exception cref="System.ArgumentNullException"><c>asyncResult</c> is null.</exception>
    public static void EndMove(IAsyncResult asyncResult)
    {
      // This call blocks until completion and rethrows any recorded error.
      KRCFileAsyncResult.CheckEndCommand(KRCFileAsyncResult.Commands.Move, asyncResult);
    }
    #endregion
    #region NameList
    /// <summary>
    /// Ends the asynchronous call to get the names of all items identified by the query.
    /// </summary>
    /// <param name="asyncResult"><see cref="System.IAsyncResult"/> object returned by the <see cref="BeginNameList"/> method.</param>
    /// <param name="infos">contains extra informations for each result item if the flag
    /// <see cref="ItemListFlags.NameAndInfo"/> was combined at <see cref="BeginNameList"/>, 
    /// otherwise an empty array.</param>
    /// <returns>Array of results or empty array if no items where found.</returns>
    /// <exception cref="System.InvalidOperationException">EndXXX called twice.</exception>
    /// <exception cref="System.ArgumentException">This method was called with the wrong <see cref="System.IAsyncResult"/>.</exception>
    /// <exception cref="System.ArgumentNullException"><c>asyncResult</c> is null.</exception>
    public static string[] EndNameList(IAsyncResult asyncResult, out string[] infos)
    {
      // This call blocks until OnNameList has stored both arrays.
      KRCFileAsyncResult.CheckEndCommand(KRCFileAsyncResult.Commands.NameList, asyncResult);
      // Index 1 holds the infos and index 0 the names, matching the order used in OnNameList.
      infos = (string[])((KRCFileAsyncResult)asyncResult).Results[1];
      return (string[])((KRCFileAsyncResult)asyncResult).Results[0];
    }
    #endregion
    #region Restore
    /// <summary>
    /// Ends the asynchronous call to restore an archive.
    /// </summary>
    /// <param name="asyncResult"><see cref="System.IAsyncResult"/> object returned by the <see cref="BeginRestore"/> method.</param>
    /// <exception cref="System.InvalidOperationException">EndXXX called twice.</exception>
    /// <exception cref="System.ArgumentException">This method was called with the wrong <see cref="System.IAsyncResult"/>.</exception>
    /// <exception cref="System.ArgumentNullException"><c>asyncResult</c> is null.</exception>
    public static void EndRestore(IAsyncResult asyncResult)
    {
      // This call blocks until completion and rethrows any recorded error.
      KRCFileAsyncResult.CheckEndCommand(KRCFileAsyncResult.Commands.Restore, asyncResult);
    }
    #endregion
    #region SetAttribute
    /// <summary>
    /// Ends the asynchronous call to set the attributes for a file, a directory or an archive.
    /// </summary>
    /// <param name="asyncResult"><see cref="System.IAsyncResult"/> object returned by the <see cref="BeginSetAttribute"/> method.</param>
    /// <exception cref="System.InvalidOperationException">EndXXX called twice.</exception>
    /// <exception cref="System.ArgumentException">This method was called with the wrong <see cref="System.IAsyncResult"/>.</exception>
    /// <exception cref="System.ArgumentNullException"><c>asyncResult</c> is null.</exception>
    public static void EndSetAttribute(IAsyncResult asyncResult)
    {
      // This call blocks until completion and rethrows any recorded error.
      KRCFileAsyncResult.CheckEndCommand(KRCFileAsyncResult.Commands.SetAttribute, asyncResult);
    }
    #endregion
    #region SynchronizeMirror
    /// <summary>
    /// Ends the asynchronous call to copy all KRC programs from C:\KRC\ROBOTER to D:\KRC\ROBOTER.
    /// </summary>
    /// <param name="asyncResult"><see cref="System.IAsyncResult"/> object returned by the <see cref="BeginSynchronizeMirror"/> method.</param>
    /// <exception cref="System.InvalidOperationException">EndXXX called twice.</exception>
    /// <exception cref="System.ArgumentException">This method was called with the wrong <see cref="System.IAsyncResult"/>.</exception>
    /// <exception cref="System.ArgumentNullException"><c>asyncResult</c> is null.</exception>
    public static void EndSynchronizeMirror(IAsyncResult asyncResult)
    {
      // This call blocks until completion and rethrows any recorded error.
      KRCFileAsyncResult.CheckEndCommand(KRCFileAsyncResult.Commands.SynchronizeMirror, asyncResult);
    }
    #endregion
    #endregion


      #endregion

    #endregion
    /// <summary>
    /// This is the per-call result and the callback sink for both file callback interfaces.
    /// Data-returning callbacks store their values in Results in a fixed order.
    /// </summary>
    class KRCFileAsyncResult : AsyncResultBase, ICKCallbackFile, ICKCallbackFile2
    {
      /// <summary>
      /// The tag lets each End method reject a result that came from a different Begin method,
      /// since the Results layout differs by command.
      /// </summary>
      internal enum Commands
      {
        Move,
        SetAttribute,
        Copy,
        Create,
        Delete,
        CopyFile2Mem,
        GetFullName,
        NameList,
        CopyMem2File,
        GetProperties,
        GetKrcName,
        SynchronizeMirror,
        Restore
      }

      private readonly KRCFileAsyncResult.Commands command;

      public KRCFileAsyncResult( KRCFileAsyncResult.Commands command, AsyncCallback ac, object asyncState)
        : base(ac,asyncState)
      {
        this.command = command;
      }

      /// <summary>
      /// This is the shared guard for every End method. The checks are validation, then a one-time
      /// mark, then the wait, then the error rethrow.
      /// </summary>
      internal static void CheckEndCommand(KRCFileAsyncResult.Commands command, IAsyncResult asyncResult)
      {
        // The cast is done before the null test, but a null input still reaches the
        // ArgumentNullException branch first.
        KRCFileAsyncResult iar = asyncResult as KRCFileAsyncResult;
        if (asyncResult == null)
          throw new ArgumentNullException("asyncResult");
        if (iar == null)
          throw new ArgumentException("Wrong AsyncResult", "asyncResult");
        // A matching type with the wrong command would otherwise read a Results layout that does
        // not apply.
        if (iar.command != command)
          throw new ArgumentException("Wrong AsyncResult", "asyncResult");

        // The flag is set before the wait, so a repeated End call fails at once, even while the
        // first one is still blocked.
        if (iar.endXXXCalled)
          throw new InvalidOperationException("EndXXX called twice!");
        iar.endXXXCalled = true;

        // The wait is skipped when the callback has already completed the job.
        if (!((IAsyncResult)iar).IsCompleted)
          iar.waitHandle.WaitOne();

        // A failure recorded by the service is raised here on the calling thread.
        iar.ThrowOnError();
      }

      /// <summary>
      /// This completes the job with no result values.
      /// </summary>
      public void OnAnalyseAll(int nJobId)
      {
        this.SetCompleted();
      }

      public void OnCopy(int nJobId)
      {
        this.SetCompleted();
      }

      /// <summary>
      /// The variant is stored as it arrives, and EndCopyFile2Mem casts it to a byte array.
      /// </summary>
      public void OnCopyFile2Mem(int nJobId, object varContents)
      {
        this.SetCompleted(new object[] { varContents });
      }

      public void OnCopyMem2File(int nJobId)
      {
        this.SetCompleted();
      }

      public void OnCreate(int nJobId)
      {
        this.SetCompleted();
      }

      public void OnDelete(int nJobId)
      {
        this.SetCompleted();
      }

      public void OnGetFullName(int nJobId, string bstrFullName)
      {
        this.SetCompleted(new object[] { bstrFullName });
      }

      public void OnGetKrcName(int nJobId, string bstrKrcName)
      {
        this.SetCompleted(new object[] { bstrKrcName });
      }

      /// <summary>
      /// The size and each timestamp arrive as low and high 32-bit halves plus a bias. All of them
      /// are passed to ItemProperties unchanged.
      /// </summary>
      public void OnGetProperties(int nJobId, int nItemType, string bstrName, int nLowSize, int nHighSize, int nAttributes, int nLowTimeCreated, int nHighTimeCreated, int nBiasCreated, int nLowTimeAccess, int nHighTimeAccess, int nBiasAccess, int nLowTimeModified, int nHighTimeModified, int nBiasModified, int nEditMode)
      {
        // nJobId is not stored. The properties object is the only result and sits at index 0.
        this.SetCompleted(new object[] { new ItemProperties(nItemType,
          bstrName,
          nLowSize,
          nHighSize,
          nAttributes,
          nLowTimeCreated,
          nHighTimeCreated,
          nBiasCreated,
          nLowTimeAccess,
          nHighTimeAccess,
          nBiasAccess,
          nLowTimeModified,
          nHighTimeModified,
          nBiasModified,
          nEditMode)});
      }

      public void OnMove(int nJobId)
      {
        this.SetCompleted();
      }

      /// <summary>
      /// The order must stay names, then infos, to match EndNameList.
      /// </summary>
      public void OnNameList(int nJobId, object varNames, object varInfo)
      {
        this.SetCompleted(new object[] { varNames, varInfo });
      }

      public void OnRestore(int nJobId)
      {
        this.SetCompleted();
      }

      public void OnSetAttribute(int nJobId)
      {
        this.SetCompleted();
      }

      public void OnSynchronizeMirror(int nJobId)
      {
        this.SetCompleted();
      }

    }

  }
#pragma warning restore 1591
}
