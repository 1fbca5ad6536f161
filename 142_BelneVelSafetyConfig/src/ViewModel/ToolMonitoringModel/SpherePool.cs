/*
 * Manages a fixed pool of tool-monitoring spheres that tools borrow and give back. Each sphere has
 * a one-based pool number and its own centre, radius and enable values. A sphere is free while its
 * ToolNumber is 0; otherwise ToolNumber and LocalSphereNumber name the tool slot that holds it. A
 * separate list of reference values stores, for each tool and local slot, the pool number in use
 * or 0. RequestSphere and ReleaseSpheres change the in-memory assignment, RefreshSphereIndexes
 * packs pool numbers and writes the references, and InitializeSpherePool rebuilds the assignment
 * from the references after a reload, with changes announced through SpheresChanged.
 */
namespace BelneVel.SafetyConfig.ViewModel.ToolMonitoringModel
{
  using System;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.Linq;
  using ViewModel.Interfaces;
  using ViewModel.Model;
  using SafeGridParameters;
  using ValueData;
  using Common;
  using BelneVel.Interfaces.Safety;

  /// <summary>
  /// Class which implements the handling of the sphere pool.
  /// </summary>
  public class SpherePool : ParameterDataObject, ISpherePool
  {
    /// <summary>
    /// One reference value per tool and local slot, in tool-major order; its value is the pool
    /// number of the assigned sphere, or 0 for an empty slot.
    /// </summary>
    internal List<IUIntValueData> sphereReferences;

    /// <summary>
    /// Every sphere of the pool, with pool numbers 1 to SpheresPerConfiguration; this class adds to
    /// it only in the constructor and afterwards only reassigns spheres.
    /// </summary>
    internal List<IDynamicSafetyToolSphere> spheres;

    /// <summary>
    /// Field initializers run before the constructor body, so both descriptors are ready for the
    /// loops below.
    /// </summary>
    internal IToolSphereParameter toolSphereParam = new ToolSphereParameter( null );

    internal IToolParameter toolParam = new ToolParameter( null );

    internal SpherePool( ISafetyConfigBaseVM viewModel )
      : base( viewModel )
    {
      this.spheres = new List<IDynamicSafetyToolSphere>();
      // Pool numbers start at 1, and a null SpheresPerConfiguration yields an empty pool; each
      // value binds to its id mask plus the pool number and reports edits to
      // OnSphereParameterChanged.
      for( uint poolNumber = 1; poolNumber <= (this.toolSphereParam.SpheresPerConfiguration ?? 0); poolNumber++ )
      {
        ToolSphere sphere = new ToolSphere( viewModel, poolNumber );
        sphere.MonitoringEnabled = new SphereEnumValueData( sphere, this.toolSphereParam.GetPoolEnabledIdMask(), poolNumber, false, this.OnSphereParameterChanged );
        sphere.CenterX = new SphereDoubleValueData( sphere, this.toolSphereParam.GetPoolCenterXIdMask(), poolNumber, false, this.OnSphereParameterChanged );
        sphere.CenterY = new SphereDoubleValueData( sphere, this.toolSphereParam.GetPoolCenterYIdMask(), poolNumber, false, this.OnSphereParameterChanged );
        sphere.CenterZ = new SphereDoubleValueData( sphere, this.toolSphereParam.GetPoolCenterZIdMask(), poolNumber, false, this.OnSphereParameterChanged );
        sphere.Radius = new SphereDoubleValueData( sphere, this.toolSphereParam.GetPoolRadiusIdMask(), poolNumber, false, this.OnSphereParameterChanged );
        this.spheres.Add( sphere );
      }

      this.sphereReferences = new List<IUIntValueData>();
      // Example: 2 tools with 3 spheres per tool give 6 references, each id taken from
      // GetSphereIndex(tool, local); edits to them go to OnToolReferenceChanged.
      for( uint toolNumber = 1; toolNumber <= this.toolParam.ToolsCount; toolNumber++ )
      {
        for( uint sphereLocalNumber = 1; sphereLocalNumber <= (this.toolSphereParam.SpheresPerTool ?? 0); sphereLocalNumber++ )
        {
          UIntValueData sphereReference = new UIntValueData( this, this.toolParam.GetSphereIndex( toolNumber, sphereLocalNumber ), false, this.OnToolReferenceChanged );
          this.sphereReferences.Add( sphereReference );
        }
      }
    }

    public event SpheresChangedEventHandler SpheresChanged;

    /// <summary>
    /// Counts assigned spheres only, since free ones have ToolNumber 0.
    /// </summary>
    public int Count => this.Spheres.Count(x => x.ToolNumber != 0);

    public bool IsSorting { get; set; }

    public int MaxSpheresPerTool => this.toolSphereParam.SpheresPerTool ?? 0;

    public int RemainingSpheresCount => this.Size - this.Count;

    public int Size => this.toolSphereParam.SpheresPerConfiguration ?? 0;

    /// <summary>
    /// Each call returns a new read-only wrapper over the live list, not a copy.
    /// </summary>
    public ReadOnlyCollection<IUIntValueData> SphereIndexes => new ReadOnlyCollection<IUIntValueData>( this.sphereReferences );

    public ReadOnlyCollection<IDynamicSafetyToolSphere> Spheres => new ReadOnlyCollection<IDynamicSafetyToolSphere>( this.spheres );

    /// <summary>
    /// Unlike the live views above, this builds an array, so the result does not follow later
    /// assignments; it is ordered by local number.
    /// </summary>
    public ReadOnlyCollection<ISafetyToolSphere> GetSpheres( uint toolNumber ) => new ReadOnlyCollection<ISafetyToolSphere>( this.Spheres.Where( x => x.ToolNumber == toolNumber ).OrderBy( x => x.LocalSphereNumber ).ToArray() );

    /// <summary>
    /// Packs assigned spheres into consecutive pool numbers in tool order and rewrites the
    /// references to match. Example: tool 1 holds pools 1 and 4, tool 2 holds pool 2. Tool 1 keeps
    /// 1, then 4 is swapped with 2 and referenced as 2; tool 2's sphere, now at 4, is swapped with
    /// 3. Result: references 1 and 2 for tool 1, and 3 for tool 2.
    /// </summary>
    public void RefreshSphereIndexes()
    {
      try
      {
        // Stays true for the whole pass and is reset in finally, even when a SafetyConfigException
        // leaves the method.
        this.IsSorting = true;

        uint poolNumber = 1;
        for( uint toolNumber = 1; toolNumber <= this.toolParam.ToolsCount; toolNumber++ )
        {
          // Clearing every slot of the tool first leaves any slot beyond its sphere count at 0.
          for( uint sphereLocalNumber = 1; sphereLocalNumber <= (this.toolSphereParam.SpheresPerTool ?? 0); sphereLocalNumber++ )
          {
            IUIntValueData sphereData = this.sphereReferences.FirstOrDefault( x => x.Id.Equals( this.toolParam.GetSphereIndex( toolNumber, sphereLocalNumber ) ) );
            if( sphereData != null )
            {
              sphereData.Value = 0;
            }
          }

          ReadOnlyCollection<IDynamicSafetyToolSphere> toolSpheres = this.GetSpheresOfTool( toolNumber );
          for( uint sphereLocalNumber = 1; sphereLocalNumber <= toolSpheres.Count; sphereLocalNumber++ )
          {
            ITypedValueData<uint> referenceData = this.sphereReferences.FirstOrDefault( x => x.Id.Equals( this.toolParam.GetSphereIndex( toolNumber, sphereLocalNumber ) ) );
            IDynamicSafetyToolSphere sphere = toolSpheres[(int)sphereLocalNumber - 1];
            // Thrown when a tool holds more spheres than it has reference slots.
            if( referenceData is null || sphere is null )
            {
              throw new SafetyConfigException( SafetyConfigExceptionType.SphereIndexReferencesWrong );
            }

            // Pool numbers below poolNumber are already taken in this pass, so the sphere swapped
            // out has not yet been placed.
            if( sphere.PoolNumber != poolNumber )
            {
              this.SwapSpheres( poolNumber, sphere.PoolNumber );
            }

            referenceData.Value = poolNumber;
            poolNumber++;
          }
        }
      }
      finally
      {
        this.IsSorting = false;
      }
    }

    /// <summary>
    /// Pool numbers with no matching sphere are skipped; pool 1 makes ReleaseSphere throw.
    /// </summary>
    public void ReleaseSpheres( IEnumerable<uint> sphereNumbersToRemove )
    {
      foreach( uint sphereNumber in sphereNumbersToRemove )
      {
        IDynamicSafetyToolSphere safetyToolSphere = this.Spheres.FirstOrDefault( x => x.PoolNumber == sphereNumber );
        if( safetyToolSphere != null )
        {
          this.ReleaseSphere( safetyToolSphere );
        }
      }
    }

    /// <summary>
    /// For tool 1 the sphere at pool 1, which cannot be released, is kept and only has its values
    /// reset; every other sphere of the tool is released.
    /// </summary>
    public void ResetToDefaults( uint toolNumber )
    {
      // Copied into a list so that removing the kept sphere and releasing the rest do not change
      // the collection being walked.
      List<IDynamicSafetyToolSphere> toolSpheres = this.GetSpheresOfTool( toolNumber ).ToList();
      if( toolNumber == 1 )
      {
        IDynamicSafetyToolSphere firstToolFirstSphere = toolSpheres.FirstOrDefault( sp => sp.PoolNumber == 1 );
        if( firstToolFirstSphere != null )
        {
          toolSpheres.Remove( firstToolFirstSphere );
          this.SetParametersToDefault( firstToolFirstSphere );
        }
      }

      this.ReleaseSpheres( toolSpheres.Select( s => s.PoolNumber ) );
    }

    public IDynamicSafetyToolSphere RequestSphere( uint toolNumber )
    {
      // The pool limit is checked first and the per-tool limit second; the new sphere takes the
      // next local number after the tool's current ones.
      if( this.Count >= this.Size )
      {
        throw new SafetyConfigException( SafetyConfigExceptionType.SpherePoolLimitReached, this.Size.ToString( System.Globalization.CultureInfo.InvariantCulture ) );
      }

      uint localSphereNumber = (uint)(this.GetSpheres( toolNumber ).Count + 1);
      // A null SpheresPerTool makes this lifted comparison false, so no per-tool limit applies in
      // that case.
      if( localSphereNumber > this.toolSphereParam.SpheresPerTool )
      {
        throw new SafetyConfigException( SafetyConfigExceptionType.ToolSphereLimitReached, toolNumber.ToString( System.Globalization.CultureInfo.InvariantCulture ) );
      }

      // Takes the first free sphere in pool-list order.
      IDynamicSafetyToolSphere newSphere = this.GetFreeSphere();
      if( newSphere == null )
      {
        throw new SafetyConfigException( SafetyConfigExceptionType.SpherePoolLimitReached );
      }

      newSphere.ToolNumber = toolNumber;
      newSphere.LocalSphereNumber = localSphereNumber;

      // Renumbers the tool's spheres 1..n in their current local order.
      this.SortLocalSphereNumber( toolNumber );

      // Marks all five values of the new sphere as changed.
      this.MakeSphereValuesBlue( newSphere );

      this.RaiseSpheresChangedEvent( new SpheresChangedEventArgs( toolNumber, this.GetToolRelatedSpheres( toolNumber ) ) );

      return newSphere;
    }

    public override void UpdateParameterObject( IParameterAccess paramAccess, ISafetyConfigData metaDataAccess, bool reloadValues, bool resetChanges )
    {
      base.UpdateParameterObject( paramAccess, metaDataAccess, reloadValues, resetChanges );

      // Both flags must be set; the non-short-circuit & evaluates both operands but acts as a
      // logical and here.
      if( reloadValues & resetChanges )
      {
        this.InitializeSpherePool();
      }
    }

    /// <summary>
    /// Rebuilds the tool assignment of every sphere from the reference values, then raises
    /// SpheresChanged once for each tool that lost or gained a sphere.
    /// </summary>
    internal void InitializeSpherePool()
    {
      List<uint> changedTools = new List<uint>();

      // All assignments are cleared first, and the tools that held spheres are recorded so they
      // are notified even if they now hold none.
      foreach( IDynamicSafetyToolSphere sphere in this.Spheres.Where( sphere => sphere.ToolNumber != 0 ) )
      {
        changedTools.Add( sphere.ToolNumber );

        sphere.ToolNumber = 0;
        sphere.LocalSphereNumber = 0;
      }

      for( uint toolNumber = 1; toolNumber <= this.toolParam.ToolsCount; toolNumber++ )
      {
        for( uint sphereLocalNumber = 1; sphereLocalNumber <= (this.toolSphereParam.SpheresPerTool ?? 0); sphereLocalNumber++ )
        {
          IUIntValueData referenceData = this.sphereReferences.FirstOrDefault( x => x.Id.Equals( this.toolParam.GetSphereIndex( toolNumber, sphereLocalNumber ) ) );
          // A missing reference or a value of 0 marks an empty slot.
          if( referenceData is null || referenceData.Value == 0 )
          {
            continue;
          }

          IDynamicSafetyToolSphere curSphere = this.Spheres.FirstOrDefault( x => x.PoolNumber == referenceData.Value );
          // A reference that points to a pool number with no sphere stops initialization.
          if( curSphere is null )
          {
            throw new SafetyConfigException( SafetyConfigExceptionType.SpherePoolInitFailed );
          }

          if( curSphere.ToolNumber != toolNumber || curSphere.LocalSphereNumber != sphereLocalNumber )
          {
            // Since every assignment was cleared above, a sphere already bound here was claimed by
            // an earlier reference, so two slots name the same pool number.
            if( curSphere.ToolNumber != 0 )
            {
              throw new SafetyConfigException( SafetyConfigExceptionType.SphereIndexReferencesWrong );
            }

            changedTools.Add( toolNumber );
            curSphere.ToolNumber = toolNumber;
            curSphere.LocalSphereNumber = sphereLocalNumber;
          }
        }
      }

      // Distinct keeps one event per tool, even though a tool may have been added many times.
      foreach( uint toolNumber in changedTools.Distinct() )
      {
        this.RaiseSpheresChangedEvent( new SpheresChangedEventArgs( toolNumber, this.GetToolRelatedSpheres( toolNumber ) ) );
      }
    }

    /// <summary>
    /// Helper method for raising the event that informs about changed tool spheres
    /// </summary>
    /// <param name="e">Arguments of the event</param>
    internal void RaiseSpheresChangedEvent( SpheresChangedEventArgs e )
    {
      this.SpheresChanged?.Invoke( this, e );
    }

    /// <summary>
    /// Exchanges the pool numbers of two spheres, both of which must lie in
    /// 1..SpheresPerConfiguration; only PoolNumber moves, while tool and local numbers stay with
    /// each sphere object.
    /// </summary>
    internal void SwapSpheres( uint poolNumber1, uint poolNumber2 )
    {
      if( poolNumber1 == 0 || poolNumber1 > this.toolSphereParam.SpheresPerConfiguration )
      {
        throw new ArgumentException( "The parameter poolNumber1 must not be 0" );
      }

      if( poolNumber2 == 0 || poolNumber2 > this.toolSphereParam.SpheresPerConfiguration )
      {
        throw new ArgumentException( "The parameter poolNumber2 must not be 0" );
      }

      IDynamicSafetyToolSphere sphere1 = this.Spheres.FirstOrDefault( x => x.PoolNumber == poolNumber1 );
      IDynamicSafetyToolSphere sphere2 = this.Spheres.FirstOrDefault( x => x.PoolNumber == poolNumber2 );
      if( (sphere1 == null) || (sphere2 == null) )
      {
        throw new SafetyConfigException( SafetyConfigExceptionType.SphereIndexReferencesWrong );
      }

      sphere1.PoolNumber = poolNumber2;
      sphere2.PoolNumber = poolNumber1;
    }

    private IDynamicSafetyToolSphere GetFreeSphere()
    {
      // First throws InvalidOperationException when no sphere is free; RequestSphere compares
      // Count with Size beforehand.
      IDynamicSafetyToolSphere result = this.Spheres.First( x => x.ToolNumber == 0 );
      return result;
    }

    private ReadOnlyCollection<IDynamicSafetyToolSphere> GetSpheresOfTool( uint toolNumber )
    {
      ReadOnlyCollection<IDynamicSafetyToolSphere> result = new ReadOnlyCollection<IDynamicSafetyToolSphere>( this.Spheres.Where( x => x.ToolNumber == toolNumber ).OrderBy( x => x.LocalSphereNumber ).ToArray() );
      return result;
    }

    /// <summary>
    /// A lazy query, evaluated when a handler enumerates it, so it reflects the assignment at that
    /// moment.
    /// </summary>
    private IEnumerable<IDynamicSafetyToolSphere> GetToolRelatedSpheres( uint toolNumber ) => this.Spheres.Where( sphere => sphere.ToolNumber == toolNumber );

    private void MakeSphereValuesBlue( IDynamicSafetyToolSphere sphere )
    {
      sphere.CenterX.SetValueChanged( true );
      sphere.CenterY.SetValueChanged( true );
      sphere.CenterZ.SetValueChanged( true );
      sphere.Radius.SetValueChanged( true );
      sphere.MonitoringEnabled.SetValueChanged( true );
    }

    private void OnSphereParameterChanged( object theSender, EventArgs args )
    {
      // Only change of a value on an initializes sphere must be reported because the G-core reports many ssp values as changed
      // without a reason.
      IInternalValueData valueData = (IInternalValueData)theSender;

      uint toolNumber = 0;
      if( valueData.Owner is IDynamicSafetyToolSphere sphere )
      {
        toolNumber = sphere.ToolNumber;
      }

      if( toolNumber > 0 )
      {
        this.RaiseSpheresChangedEvent( new SpheresChangedEventArgs( toolNumber, null ) );
      }
    }

    private void OnToolReferenceChanged( object theSender, EventArgs args )
    {
      // The tool number is derived from the reference id, and a result of 0 raises no event.
      uint toolNumber = BelneVel.SafetyConfig.SafeGridParameters.ParsingTheIdHelper.GetOneBasedNumber( ((UIntValueData)theSender).Id, this.toolParam );
      if( toolNumber > 0 )
      {
        this.RaiseSpheresChangedEvent( new SpheresChangedEventArgs( toolNumber, this.GetToolRelatedSpheres( toolNumber ) ) );
      }
    }

    /// <summary>
    /// Pool 1 is rejected before anything changes. Otherwise the values are reset, the sphere is
    /// freed, the remaining spheres of its former tool are renumbered without gaps, and that tool
    /// is notified.
    /// </summary>
    private void ReleaseSphere( IDynamicSafetyToolSphere safetyToolSphere )
    {
      if( safetyToolSphere.PoolNumber == 1 )
      {
        throw new SafetyConfigException( SafetyConfigExceptionType.FirstSphereCantBeReleasedFromFirstTool );
      }

      this.SetParametersToDefault( safetyToolSphere );

      uint toolNumber = safetyToolSphere.ToolNumber;
      safetyToolSphere.ToolNumber = 0;
      safetyToolSphere.LocalSphereNumber = 0;

      this.SortLocalSphereNumber( toolNumber );

      this.RaiseSpheresChangedEvent( new SpheresChangedEventArgs( toolNumber, this.GetToolRelatedSpheres( toolNumber ) ) );
    }

    private void SetParametersToDefault( IDynamicSafetyToolSphere safetyToolSphere )
    {
      safetyToolSphere.CenterX.ToDefault();
      safetyToolSphere.CenterY.ToDefault();
      safetyToolSphere.CenterZ.ToDefault();
      safetyToolSphere.Radius.ToDefault();
      safetyToolSphere.MonitoringEnabled.ToDefault();
    }

    /// <summary>
    /// Closes gaps: if a release leaves local numbers 1, 3 and 4, the ordered spheres get 1, 2 and
    /// 3.
    /// </summary>
    private void SortLocalSphereNumber( uint toolNumber )
    {
      ReadOnlyCollection<IDynamicSafetyToolSphere> spheresOfTool = this.GetSpheresOfTool( toolNumber );

      for( uint localSphereNumber = 1; localSphereNumber <= spheresOfTool.Count; localSphereNumber++ )
      {
        IDynamicSafetyToolSphere sphereNumber = spheresOfTool[(int)localSphereNumber - 1];
        if( sphereNumber != null && sphereNumber.LocalSphereNumber != localSphereNumber )
        {
          sphereNumber.LocalSphereNumber = localSphereNumber;
        }
      }
    }
  }
}
