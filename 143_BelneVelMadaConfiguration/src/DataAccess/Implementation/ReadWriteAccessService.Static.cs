/*
 * Keeps the list of access items that pair a model path in the wov scheme with a target path,
 * whose URI scheme picks the handler, plus an optional DataAccessMode. Items can be appended from
 * a hard-coded set or from an embedded XML resource read with XmlSerializer. Save writes them back
 * to a file in that same XML shape. Neither initializer clears Items. Loading twice or combining
 * both therefore leaves duplicate ModelPaths, and the service's case-insensitive lookup takes the
 * first of them.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using BelneVel.AtomsServices;
using BelneVel.CoreUtil.Logging;
using BelneVel.CoreUtil.Reflection;

namespace BelneVel.MadaConfiguration.DataAccess.Implementation
{
    /// <summary>
    /// This is the root type for XmlSerializer, so its public Items list is what appears in the
    /// XML, both when an embedded file is read and when Save writes one.
    /// </summary>
    public class ReadWriteAccessDatabase
    {
        /// <summary>
        /// XmlSerializer needs this parameterless constructor, and creating the list here lets both
        /// initializers call Add and AddRange without a null check.
        /// </summary>
        public ReadWriteAccessDatabase()
        {
            Items = new List<ReadWriteAccessItem>();
        }

        /// <summary>
        /// The public setter lets the deserializer assign the list; assigning null would make the
        /// later Add and AddRange calls throw NullReferenceException.
        /// </summary>
        public List<ReadWriteAccessItem> Items { get; set; }

        public void InitializeFromDefaultValues()
        {
            Items.Add(new ReadWriteAccessItem { ModelPath = "wov://IDrive/Mada/RampUpTimeUnderLoad", TargetPath = "file:///Config:/User/{@AxisIdentifier}.xml#??" });
            

            Items.Add(new ReadWriteAccessItem
            {
                ModelPath = "wov://IDrive/Mada/RampStopTime",
                TargetPath = "file:///Config:/User/{@AxisIdentifier}.xml/??"
            });

            // Only some entries set DataAccessMode to EditDownload; the others keep whatever
            // default ReadWriteAccessItem gives that property.
            Items.Add(new ReadWriteAccessItem
            {
                ModelPath = "wov://IDrive/Mada/MotorAxisGearRatio",
                TargetPath = "krlVar:///R1/$machine/$RAT_MOT_AX[{@GlobalAxisIndex}]",
                DataAccessMode = "EditDownload",
            });
            Items.Add(new ReadWriteAccessItem
            {
                ModelPath = "wov://IKinematicNode/Mada/SoftwareBoundLower",
                TargetPath = "krlVar:///R1/$machine/$SOFTN_END[{@GlobalAxisIndex}]",
            });

            Items.Add(new ReadWriteAccessItem
            {
                ModelPath = "wov://IKinematicNode/Mada/SoftwareBoundUpper",
                TargetPath = "krlVar:///R1/$machine/$SOFTP_END[{@GlobalAxisIndex}]",
            });

            Items.Add(new ReadWriteAccessItem
            {
                ModelPath = "wov://IKinematicNode/Mada/Krc/AxisDir",
                TargetPath = "krlVar:///R1/$machine/$AXIS_DIR[{@GlobalAxisIndex}]",
                DataAccessMode = "EditDownload",
            });

            Items.Add(new ReadWriteAccessItem
            {
                ModelPath = "wov://IKinematicNode/Mada/Krc/RedAccEmx",
                TargetPath = "krlVar:///R1/$machine/$RED_ACC_EMX[{@GlobalAxisIndex}]",
                DataAccessMode = "EditDownload",
            });


            Items.Add(new ReadWriteAccessItem
            {
                ModelPath = "wov://IKinematicMachine/Mada/Krc/WarmupTime",
                TargetPath = "krlVar:///R1/$machine/$WARMUP_TIME",
            });
            Items.Add(new ReadWriteAccessItem
            {
                ModelPath = "wov://IKinematicMachine/Mada/Krc/WarmupRedVel",
                TargetPath = "krlVar:///R1/$machine/$WARMUP_RED_VEL",
            });
            Items.Add(new ReadWriteAccessItem
            {
                ModelPath = "wov://IKinematicMachine/Mada/Krc/CooldownTime",
                TargetPath = "krlVar:///R1/$machine/$COOLDOWN_TIME",
            });
            Items.Add(new ReadWriteAccessItem
            {
                ModelPath = "wov://IKinematicMachine/Mada/Krc/WarmupSlewRate",
                TargetPath = "krlVar:///R1/$machine/$WARMUP_SLEW_RATE",
            });
            Items.Add(new ReadWriteAccessItem
            {
                ModelPath = "wov://IKinematicMachine/Mada/Krc/WarmupCurrLimit",
                TargetPath = "krlVar:///R1/$machine/$WARMUP_CURR_LIMIT",
            });
            Items.Add(new ReadWriteAccessItem
            {
                ModelPath = "wov://IKinematicMachine/Mada/Krc/WarmupMinFac",
                TargetPath = "krlVar:///R1/$machine/$WARMUP_MIN_FAC",
            });

            // Drive control parameters come in pairs, one item for the PTP and one for the CP
            // parameter set, each mapped to the matching suffix of the krcSysData target.
            Items.Add(new ReadWriteAccessItem
            {
                ModelPath = "wov://IDrive/Mada/Krc/ControlParameters/PosGain/ParameterSets/PTP",
                TargetPath = "krcSysData://Drive/{@AxisIdentifier}/PosGain.PTP",
            });
            Items.Add(new ReadWriteAccessItem
            {
                ModelPath = "wov://IDrive/Mada/Krc/ControlParameters/PosGain/ParameterSets/CP",
                TargetPath = "krcSysData://Drive/{@AxisIdentifier}/PosGain.CP",
            });
            Items.Add(new ReadWriteAccessItem
            {
                ModelPath = "wov://IDrive/Mada/Krc/ControlParameters/PosIntTime/ParameterSets/PTP",
                TargetPath = "krcSysData://Drive/{@AxisIdentifier}/PosIntTime.PTP",
            });
            Items.Add(new ReadWriteAccessItem
            {
                ModelPath = "wov://IDrive/Mada/Krc/ControlParameters/PosIntTime/ParameterSets/CP",
                TargetPath = "krcSysData://Drive/{@AxisIdentifier}/PosIntTime.CP",
            });
            Items.Add(new ReadWriteAccessItem
            {
                ModelPath = "wov://IDrive/Mada/Krc/ControlParameters/VelGain/ParameterSets/PTP",
                TargetPath = "krcSysData://Drive/{@AxisIdentifier}/VelGain.PTP",
            });
            Items.Add(new ReadWriteAccessItem
            {
                ModelPath = "wov://IDrive/Mada/Krc/ControlParameters/VelGain/ParameterSets/CP",
                TargetPath = "krcSysData://Drive/{@AxisIdentifier}/VelGain.CP",
            });
            Items.Add(new ReadWriteAccessItem
            {
                ModelPath = "wov://IDrive/Mada/Krc/ControlParameters/VelIntTime/ParameterSets/PTP",
                TargetPath = "krcSysData://Drive/{@AxisIdentifier}/VelIntTime.PTP",
            });
            Items.Add(new ReadWriteAccessItem
            {
                ModelPath = "wov://IDrive/Mada/Krc/ControlParameters/VelIntTime/ParameterSets/CP",
                TargetPath = "krcSysData://Drive/{@AxisIdentifier}/VelIntTime.CP",
            });

            Items.Add(new ReadWriteAccessItem
            {
                ModelPath = "wov://IKinematicNode/Mada/AxisType",
                TargetPath = "krlVar:///R1/$machine/$AXIS_TYPE[{@GlobalAxisIndex}]",
            });
        }

        /// <summary>
        /// Looks the resource up in the executing assembly only. A missing resource returns with
        /// Items unchanged, and malformed XML makes Deserialize throw InvalidOperationException.
        /// </summary>
        public void InitializeFromEmbeddedFile(string filename)
        {
	        var stream = ManifestResources.GetEmbeddedResource(Assembly.GetExecutingAssembly(), filename);
			if (stream == null)
	        {
				return;
	        }

			var xs = new XmlSerializer(typeof(ReadWriteAccessDatabase));
			var deserialized = xs.Deserialize(stream) as ReadWriteAccessDatabase;

			// The as cast guards against a null result; otherwise the loaded items go after any
			// items already present.
			if (deserialized != null)
			{
				Items.AddRange(deserialized.Items);				
			}
		}

        /// <summary>
        /// FileInfo.Create makes the file or truncates an existing one, so the current Items list
        /// replaces whatever the file held. The using block closes the stream even if serialization
        /// throws.
        /// </summary>
        internal void Save(string filepath)
        {
            var ser = new XmlSerializer(typeof(ReadWriteAccessDatabase));
            var file = new FileInfo(filepath);
            using (var stream = file.Create())
            {
                ser.Serialize(stream, this);
            }
        }
    }
}
