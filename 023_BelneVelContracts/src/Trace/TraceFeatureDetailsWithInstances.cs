using System.Collections.Generic;
using System.IO;
using System.ServiceModel;
using BelneVel.Contracts.Implementation;
using BelneVel.Contracts.Trace.Model.Features;

namespace BelneVel.Contracts.Trace
{
  /// <summary>
  /// LoadTraceFeature Result Object
  /// It contains TraceFeatureData from .tfeat file and 
  /// Channel Instance list from .tcfg file.
  /// Both pair containts same feature name.
  /// </summary>
  public class LoadTraceFeatureResult
  {
    /// <summary>
    /// Trace Feature Detail containing both TraceFeatureData from feature definition
    /// and feature instances
    /// </summary>
    public TraceFeatureDetail TraceFeatureDetail
    {
      get;
      set;
    }

    /// <summary>
    /// Error Type definition
    /// If trace feature and instance not found from files corresponding error code will be returned.
    /// </summary>
    public TraceFeatureErrorType ErrorType
    {
      get;
      set;
    }
  }

  /// <summary>
  /// TraceFeatureDataStreamInfo Stream Object.
  /// </summary>
  public class TraceFeatureDataStreamInfo : StreamRequestBase
  {
    /// <summary>
    /// Trace feature file's stream
    /// </summary>
    [MessageBodyMember(Order = 1)]
    public Stream TraceFeatureStream
    {
      get
      {
        return base.byteStream;
      }
      set
      {
        base.byteStream = value;
      }
    }

    /// <summary>
    /// Trace feature file name with the extension.                
    /// </summary>
    [MessageHeader(MustUnderstand = true)]
    public string TraceFeatureFileName
    {
      get;
      set;
    }

    /// <summary>
    /// Trace feature file error type                
    /// </summary>
    [MessageHeader(MustUnderstand = true)]
    public TraceFeatureErrorType ErrorType
    {
      get;
      set;
    }
  }

  /// <summary>
  /// Sliced Trace Feature 
  /// </summary>
  public class TraceFeatureDetail
  {
    /// <summary>
    /// TraceFeatureDetail Constructor
    /// </summary>
    public TraceFeatureDetail()
    {
    }

    /// <summary>
    /// TraceFeatureDetail Constructor
    /// </summary>
    public TraceFeatureDetail(TraceFeatureData traceFeatureData, List<int> instances)
    {
      // The list is stored by reference, so later changes made through the caller's list also show
      // up here.
      TraceFeature = traceFeatureData;
      Instances = instances;
    }

    /// <summary>
    ///List of feature instances
    /// </summary>
    public List<int> Instances
    {
      get;
      set;
    }

    /// <summary>
    /// Feature definition
    /// </summary>
    public TraceFeatureData TraceFeature
    {
      get;
      set;
    }
  }
}
