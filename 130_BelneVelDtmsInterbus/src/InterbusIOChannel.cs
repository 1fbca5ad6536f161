/*
 * Describes one INTERBUS I/O channel. Initialize builds the channel parameter object from the
 * given identity, data and signal type and bit location, then makes the channel visible. The
 * object is exposed as IXmlSerializable through ChannelParameters, and its setter accepts only
 * FDTInterbusChannelParameterRoot. Until Initialize runs, Visible is false and no parameters
 * exist.
 */
using BelneVel.Dtms.Base.Attributes;
using BelneVel.Dtms.Base.Base;
using BelneVel.Dtms.Common;
using BelneVel.Dtms.Common.Xml.FDTInterbusChannelParameterSchema;
using System;
using System.Runtime;
using System.Xml.Serialization;

namespace BelneVel.Dtms.Interbus
{
  /// <summary>
  ///   Implements the IoChannel class of IoMgmt.
  /// </summary>
  internal class InterbusIOChannel : IoChannelBase
  {
    #region Construction & Destruction

    internal void Initialize(string vendor, string version, DateTime date, string id, global::BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.signalType signalType, global::BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.dataType dataType, uint bitOffset, uint bitLength)
    {
      // The bit location goes into ProcessAddress as given. For example, bitOffset 16 with
      // bitLength 8 describes bits 16 to 23. Tag, descriptor and application tag start empty, and
      // protectedByChannelAssignment starts false.
      this.channelParameters = new FDTInterbusChannelParameterRoot() {
        FDTChannelType = new FDTChannelType() {
          fdt_VersionInformation = new global::BelneVel.Dtms.Common.Xml.FDTDataTypesSchema.VersionInformation() {
            // DisplayName is read at this moment, so a later change to the display name does not
            // update the stored version information.
            name = this.DisplayName,
            vendor = vendor,
            version = version,
            date = date,
            descriptor = string.Empty
          }
        },
        FDTChannel = new FDTChannel() {
          fdt_tag = string.Empty,
          fdt_id = id,
          fdt_dataType = dataType,
          protectedByChannelAssignment = false,
          fdt_signalType = signalType,
          frameApplicationTag = string.Empty,
          ProcessAddress = new ProcessAddress() {
            bitPosition = bitOffset,
            bitLength = bitLength
          }
        }
      };
      // Set after the parameters are built, so Visible turns true only once the parameter object
      // exists.
      this.visible = true;
    }

    #endregion

    #region Properties

    private bool visible;
    /// <summary>
    /// Returns false if the IO Channel should not be visible.
    /// </summary>
    public override bool Visible
    {
      get
      {
        return this.visible;
      }
    }

    public override bool IsSafe
    {
      get
      {
        // Returns false for every instance, whatever its parameters.
        return false;
      }
    }

    #endregion

    #region Protected members

    internal FDTInterbusChannelParameterRoot channelParameters;
    protected override IXmlSerializable ChannelParameters
    {
      get
      {
        return this.channelParameters;
      }
      set
      {
        // Any other IXmlSerializable type makes the cast throw InvalidCastException. A null value
        // passes the cast and clears the field.
        this.channelParameters = (FDTInterbusChannelParameterRoot)value;
      }
    }

    #endregion
  }
}
