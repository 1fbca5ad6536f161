/*
 * Builds robot motion statements from "BasisTech" inline forms, either as statement-model entries
 * or as KRL text. On the model side, CreatedAndInsertStatement adds an InlineFormMotionStatement
 * when the active path accepts spline motions, and otherwise falls back to the base motion
 * statement. On the KRL side, CanExecuteKrlCreate and CreateKrlStatement both branch on whether
 * the selection lies inside a KRL spline block, and whether an inline-form fold encloses it. Every
 * inline-form KRL path follows the same steps: get IInlineFormHandler from IoC, create the form,
 * initialize it with value and variable providers built from the creation context, then return the
 * code from its "KRL" generator. Circ motions are refused on both KRL branches.
 */
using Caliburn.Micro;
using LanviTix.Programming.Statements;
using LanviTix.Programming.Statements.Commands;
using LanviTix.Programming.Statements.Commands.Krl;
using LanviTix.Programming.TechnologyCore.Properties;
using LanviTix.Programming.TechnologyCore.Statements;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Conversion;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.Properties;
using Landalia.TechnologyCore;
using Landalia.TechnologyCore.CodeGenerators;
using Landalia.TechnologyCore.InlineForms;
using BelneVel.Krl2.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using TelveVo.Create3D;

namespace LanviTix.Programming.TechnologyCore.Commands
{
  public abstract class CreateInlineFormMotionStatementCommand : CreateMotionStatementCommand
  {
    protected CreateInlineFormMotionStatementCommand( MotionStatementType motionType, string identifier, string displayName, string description, string iconName ) : base( motionType, identifier, displayName, description, iconName )
    {
      // Both constructors fill the same two entries, MOTION and EXPERTMOTION, each keyed by
      // GetSplineMotionIdentifier(); a change to one constructor has to be made in the other as
      // well.
      SupportedPathElementTypes = new PathElementType[2]
      {
        new PathElementType("MOTION", GetSplineMotionIdentifier()),
        new PathElementType("EXPERTMOTION", GetSplineMotionIdentifier())
      };
    }

    protected CreateInlineFormMotionStatementCommand( IProgrammingContext programmingContext, ISimulationControl simulationControl, MotionStatementType motionType, string identifier, string displayName, string description, string iconName ) : base( programmingContext, simulationControl, motionType, identifier, displayName, description, iconName )
    {
      SupportedPathElementTypes = new PathElementType[2]
      {
        new PathElementType("MOTION", GetSplineMotionIdentifier()),
        new PathElementType("EXPERTMOTION", GetSplineMotionIdentifier())
      };
    }

    /// <summary>
    /// Produces the KRL for a spline element inside an existing block. The element form is added to
    /// a freshly created block form of the matching kind before initialization. That block form is
    /// not kept or returned; only the element's code is.
    /// </summary>
    public string CreateInlineFormKrlSplineElementStatement( IKrlSplineBlock splineBlock, IKrlStatementCreationContext context )
    {
      IInlineFormHandler service = IoC.Get<IInlineFormHandler>( null );
      IInlineForm elementForm = service.Create( ProgrammingEnvironment.ActiveComponent, "BasisTech", GetSplineMotionIdentifier() );
      ( ( ISplineBlockInlineForm )service.Create( ProgrammingEnvironment.ActiveComponent, "BasisTech", splineBlock is IKrlPtpSplineBlock ? "PTPSPLINE" : "SPLINE" ) ).Add( ( ISplineBlockElement )elementForm );
      InlineFormInitializationValueProvider valueProvider = InlineFormInitializationValueProvider.ForKrlCreationContext( context );
      InlineFormVariablesProvider variablesProvider = InlineFormVariablesProvider.ForKrlCreationContext( context );
      service.Initialize( elementForm, valueProvider, variablesProvider, true );
      ISplineElementCodeGenerator splineElementCodeGenerator = ( ISplineElementCodeGenerator )elementForm.GetCodeGenerator( "KRL" );
      // Must be set before GenerateCode so that the generator emits the element as part of the
      // surrounding block rather than on its own.
      splineElementCodeGenerator.RunsInsideBlock = true;
      return splineElementCodeGenerator.GenerateCode( new KrlCreateCodeGeneratorEnvironment( context ) ).Code;
    }

    /// <summary>
    /// Produces the KRL for a stand-alone motion outside any spline block. The form identifier
    /// combines MotionType with the active motion kind of the component that owns the robot
    /// controller.
    /// </summary>
    public string CreateInlineFormKrlStatement( IKrlStatementCreationContext context )
    {
      IInlineFormHandler service = IoC.Get<IInlineFormHandler>( null );
      // context.RobotController must also be an IBehavior; otherwise this cast throws.
      string motionIdentifier = GetMotionIdentifier( MotionType, GetActiveMotionKind( ( ( IBehavior )context.RobotController ).Node.Component ) );
      IInlineForm inlineForm = service.Create( ProgrammingEnvironment.ActiveComponent, "BasisTech", motionIdentifier );
      InlineFormInitializationValueProvider valueProvider = InlineFormInitializationValueProvider.ForKrlCreationContext( context );
      InlineFormVariablesProvider variablesProvider = InlineFormVariablesProvider.ForKrlCreationContext( context );
      service.Initialize( inlineForm, valueProvider, variablesProvider, true );
      return inlineForm.GetCodeGenerator( "KRL" ).GenerateCode( new KrlCreateCodeGeneratorEnvironment( context ) ).Code;
    }

    /// <summary>
    /// The checks run from cheapest to most specific. The module must be synchronized and writable
    /// with exactly one line selected, and both a function and a statement must be selected. Only
    /// then does the enclosing spline block decide which rule applies.
    /// </summary>
    protected override bool CanExecuteKrlCreate()
    {
      IKrlTeachContext krlTeachContext = ProgrammingEnvironment.KrlTeachContext;
      if( !krlTeachContext.IsSynchronizedWithKrlModule || krlTeachContext.IsKrlReadOnly || !krlTeachContext.IsSingleLineSelected() )
        return false;
      if( krlTeachContext.GetSelectedFunction() == null || krlTeachContext.GetSelectedStatement() == null )
        return false;
      IKrlSplineBlock splineBlockStatement = krlTeachContext.GetParentSplineBlockStatement();
      if( splineBlockStatement != null )
        return CanExecuteKrlCreateForSplineBlock( splineBlockStatement, krlTeachContext );
      return CanExecuteKrlCreateForSingleMotion( krlTeachContext );
    }

    /// <summary>
    /// Outside a spline block, a motion needs all three conditions: it is not Circ,
    /// IsAllowedWithoutSplineBlock permits it, and the selected line is not inside an inline-form
    /// fold.
    /// </summary>
    protected virtual bool CanExecuteKrlCreateForSingleMotion( IKrlTeachContext krlTeachContext )
    {
      return this.MotionType != MotionStatementType.Circ && IsAllowedWithoutSplineBlock() && !krlTeachContext.IsSelectedLineInsideInlineFormFold();
    }

    /// <summary>
    /// Inside a spline block, Circ is refused and the block must pass IsSplineBlockSupported. If a
    /// fold encloses the line, the fold must be a spline-block form according to IsSplineBlockIlf.
    /// With no fold, creation is allowed.
    /// </summary>
    protected virtual bool CanExecuteKrlCreateForSplineBlock( IKrlSplineBlock splineBlock, IKrlTeachContext krlTeachContext )
    {
      if( this.MotionType == MotionStatementType.Circ )
        return false;
      if( !IsSplineBlockSupported( splineBlock ) )
        return false;
      IKrlFold inlineFormFold = krlTeachContext.GetParentInlineFormFold();
      if( inlineFormFold != null )
        return IsSplineBlockIlf( inlineFormFold );
      return true;
    }

    /// <summary>
    /// A null ActivePath takes the inline-form branch too. Only a path whose supported types lack
    /// the MOTION/spline pair gets the base motion statement.
    /// </summary>
    protected override IStatement CreatedAndInsertStatement()
    {
      if( ActivePath == null || ActivePath.GetSupportedPathElementTypes().Contains( new PathElementType( "MOTION", GetSplineMotionIdentifier() ) ) )
        return AddInlineFormMotionStatement();
      return base.AddMotionStatement();
    }

    protected IStatement AddInlineFormMotionStatement()
    {
      // The index is taken before AddStatement, so it reflects the scope as it was before this
      // insertion.
      int insertionIndex = this.GetInsertionIndex( TeachContext );
      InlineFormMotionStatement statement = TeachContext.ActiveScope.AddStatement<InlineFormMotionStatement>( insertionIndex );
      InitializeStatement( statement );
      return statement;
    }

    protected virtual void InitializeStatement( InlineFormMotionStatement statement )
    {
      // Any statement that has a ParentPath gets MotionKind.Expert; a statement without one uses
      // the robot's active motion kind.
      MotionKind activeMotionKind = statement.ParentPath != null ? MotionKind.Expert : GetActiveMotionKind( statement.GetRobot() );
      statement.Initialize( MotionType, activeMotionKind );
    }

    /// <summary>
    /// Chooses among three KRL forms. Inside a block with no enclosing inline-form fold, it returns
    /// expert element code built from the module variables and the controller. Inside a block with
    /// a fold, it returns inline-form element code. Outside any block, it returns a stand-alone
    /// inline-form statement. A null SelectedStatement leads to the stand-alone form.
    /// </summary>
    protected override string CreateKrlStatement( IKrlStatementCreationContext context )
    {
      IKrlSplineBlock parentNode = context.SelectedStatement?.GetParentNode<IKrlSplineBlock>();
      if( parentNode != null )
      {
        if( ProgrammingEnvironment.KrlTeachContext.GetParentInlineFormFold() == null )
          return CreateExpertKrlSplineElementStatement( parentNode, context.ModuleVariables, context.RobotController );
        return CreateInlineFormKrlSplineElementStatement( parentNode, context );
      }
      return CreateInlineFormKrlStatement( context );
    }

    /// <summary>
    /// Returns true only when the fold reports an inline-form provider whose technology ends in
    /// "ptpsplblock" or "splblock", ignoring case. For example, "...PtpSplBlock" matches, while a
    /// null fold, a missing provider or a null technology gives false.
    /// </summary>
    private static bool IsSplineBlockIlf( IKrlFold ilfFold )
    {
      if( ilfFold == null )
        return false;
      string invariantTechnology;
      if( !ilfFold.TryFindInlineFormProvider( out invariantTechnology, out string _, out string _ ) || invariantTechnology == null )
        return false;
      return invariantTechnology.EndsWith( "ptpsplblock", StringComparison.InvariantCultureIgnoreCase ) || invariantTechnology.EndsWith( "splblock", StringComparison.InvariantCultureIgnoreCase );
    }
  }
}
