namespace BelneVel.Dtms.EtherCat
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using P = BelneVel.Dtms.Common.Xml.FDTEtherCATParameterSchema;
    using E = BelneVel.Dtms.EtherCat.Xml.EtherCatSlaveInformation;

    /// <summary>
    /// Converts the parts of an ESI device description into the FDT EtherCAT parameters a device
    /// DTM starts with (sync managers, PDOs, FMMUs, EEPROM, ESC registers, mailbox, state machine
    /// timeouts, vendor specific data, sync units).
    /// </summary>
    internal static class EsiParameterConversions
    {
        /// <summary>
        /// The sync managers; each is enabled as the ESI says, with its start address, control
        /// byte, watchdog and sizes.
        /// </summary>
        internal static IEnumerable<P.Sm> ToParameter(this E.SyncManager[] syncManagers)
        {
            return (syncManagers ?? new E.SyncManager[0]).Select(sm => new P.Sm
            {
                enabled = !sm.EnableSpecified || sm.Enable,
                virtual_1 = sm.Virtual,
                minLength = sm.MinSize,
                minLengthSpecified = sm.MinSizeSpecified,
                maxLength = sm.MaxSize,
                maxLengthSpecified = sm.MaxSizeSpecified,
                defaultLength = sm.DefaultSize,
                defaultLengthSpecified = sm.DefaultSizeSpecified,
                smType = ToSmType(sm.Type),
                physAddr = sm.StartAddress,
                controlByte = sm.ControlByte,
                watchdogTrigger = sm.WatchdogSpecified && sm.Watchdog != 0,
                opOnly = sm.OnlyInOperational,
                opOnlySpecified = sm.OnlyInOperationalSpecified,
            });
        }

        /// <summary>
        /// The PDOs of one direction: name in the DTM's culture, index, bit length of the entries,
        /// assigned sync manager and unit, the FMMU of the direction's type and the excluded PDOs.
        /// A TX PDO whose index an RX PDO already has is not taken twice.
        /// </summary>
        internal static IEnumerable<P.Pdo> ToParameter(this E.PdoDescription[] pdos, GenericEtherCatDeviceDtm dtm, E.FmmuType fmmuType, P.Pdo[] otherDirection)
        {
            var fmmus = dtm.EtherCatDeviceDescription?.Fmmu ?? new E.Fmmu[0];
            var fmmuIndex = Array.FindIndex(fmmus, f => f.Type == fmmuType);
            foreach (var pdo in pdos ?? new E.PdoDescription[0])
            {
                var index = pdo.Index == null ? (ushort)0 : pdo.Index.Value;
                if (otherDirection != null && otherDirection.Any(o => o.odIndex == index))
                {
                    continue;
                }

                yield return new P.Pdo
                {
                    fdt_name = dtm.SelectCulture(pdo.Name),
                    odIndex = index,
                    fdt_bitLength = (uint)(pdo.Entry ?? new E.Entry[0]).Sum(e => e.BitSize),
                    sm = pdo.SyncManager,
                    smSpecified = pdo.SyncManagerSpecified,
                    su = pdo.SyncUnit,
                    fmmu = (byte)Math.Max(fmmuIndex, 0),
                    fmmuSpecified = fmmuIndex >= 0,
                    mandatory = pdo.Mandatory,
                    fixed_1 = pdo.Fixed,
                    Exclude = pdo.Exclude == null ? null : pdo.Exclude.Select(x => new P.Exclude { odIndex = x }).ToArray(),
                };
            }
        }

        /// <summary>The EEPROM: its size, configuration data, bootstrap mailbox and PDI assignment; null when the ESI gives none.</summary>
        internal static P.Eeprom ToParameter(this E.EepromDescription eeprom)
        {
            return eeprom == null ? null : new P.Eeprom
            {
                fdt_byteLength = (uint)Math.Max(eeprom.ByteSize, 0),
                configData = eeprom.ConfigData,
                bootStrap = eeprom.BootStrap,
                assignToPdi = eeprom.AssignToPdi,
            };
        }

        /// <summary>
        /// The ESC registers the configuration lists (address, length, name) that the ESI gives a
        /// value for (0x0108, 0x0400, 0x0410, 0x0420), little endian.
        /// </summary>
        internal static P.Register[] ToParameter(this E.Esc esc, Configuration.EtherCatSlaveRegister[] registers)
        {
            if (esc == null || registers == null)
            {
                return new P.Register[0];
            }

            var values = new Dictionary<ushort, ushort>();
            if (esc.Reg0108Specified) { values[0x0108] = esc.Reg0108; }
            if (esc.Reg0400Specified) { values[0x0400] = esc.Reg0400; }
            if (esc.Reg0410Specified) { values[0x0410] = esc.Reg0410; }
            if (esc.Reg0420Specified) { values[0x0420] = esc.Reg0420; }

            return registers.Where(r => values.ContainsKey(r.Address)).Select(r => new P.Register
            {
                physAddr = r.Address,
                fdt_name = r.Comment,
                fdt_binData = BitConverter.GetBytes(values[r.Address]).Concat(new byte[Math.Max(0, r.ByteLength - 2)]).Take(Math.Max((int)r.ByteLength, 1)).ToArray(),
            }).ToArray();
        }

        /// <summary>The FMMUs with their kind (outputs, inputs, mailbox state).</summary>
        internal static P.Fmmu[] ToParameter(this E.Fmmu[] fmmus)
        {
            return (fmmus ?? new E.Fmmu[0]).Select(f => new P.Fmmu
            {
                fmmuType = f.Type == E.FmmuType.Outputs ? P.fmmuType.Outputs
                    : f.Type == E.FmmuType.Inputs ? P.fmmuType.Inputs
                    : f.Type == E.FmmuType.MailboxState ? P.fmmuType.MBoxState
                    : P.fmmuType.Unknown,
                enabled = !f.EnabledSpecified || f.Enabled,
                opOnly = f.OnlyInOperational,
                opOnlySpecified = f.OnlyInOperationalSpecified,
            }).ToArray();
        }

        /// <summary>
        /// The mailbox protocols: CoE (PDO assign/config download, complete access, init commands
        /// named by their comment or the object's name in the dictionary), FoE, AoE (router) and
        /// EoE; null when the ESI has no mailbox.
        /// </summary>
        internal static P.Mailbox ToParameter(this E.MailboxDescription mailbox, E.Dictionary dictionary)
        {
            if (mailbox == null)
            {
                return null;
            }

            var result = new P.Mailbox { dataLinkLayer = mailbox.DataLinkLayer };
            var coe = mailbox.CanOpen;
            if (coe != null)
            {
                result.CoE = new P.CoE
                {
                    downloadPdoAssign = coe.PdoAssign,
                    downloadPdoConfig = coe.PdoConfig,
                    completeAccess = coe.CompleteAccess,
                    CoEInitCmd = (coe.InitCommands ?? new E.CanOpenInitCommand[0]).Select(c => new P.CoEInitCmd
                    {
                        odIndex = c.Index,
                        odSubIndex = c.SubIndex,
                        fdt_binData = c.Data,
                        fdt_name = !string.IsNullOrEmpty(c.Comment) ? c.Comment : ObjectName(dictionary, c.Index),
                        fixed_1 = c.Fixed,
                        completeAccess = c.CompleteAccess,
                        Transition = ToTransitions(c.Transition),
                    }).ToArray(),
                };
            }

            if (mailbox.FileAccess != null)
            {
                result.FoE = new P.FoE();
            }

            if (mailbox.Ads != null)
            {
                result.AoE = new P.AoE { router = mailbox.Ads.AdsRouter };
            }

            if (mailbox.Ethernet != null)
            {
                result.EoE = new P.EoEInitCmd[0];
            }

            return result;
        }

        /// <summary>The state machine timeouts (ms); null when the ESI gives none.</summary>
        internal static P.StateMachineTimeouts ToParameter(this E.StatemachineTimeout timeout)
        {
            return timeout == null ? null : new P.StateMachineTimeouts
            {
                toPreop = timeout.PreopTimeout,
                toSafeop = timeout.SafeopOpTimeout,
                backToInit = timeout.BackToInitTimeout,
                backToSafeop = timeout.BackToSafeopTimeout,
            };
        }

        /// <summary>
        /// The maker's vendor specific data: the retries of state changes from the device's
        /// VendorSpecific, else from its Info's; null when neither has them.
        /// </summary>
        internal static P.VendorSpecific ToParameter(this E.VendorSpecific vendorSpecific, E.Info info)
        {
            var stateMachine = vendorSpecific?.BelneVel?.StateMachine ?? info?.VendorSpecific?.BelneVel?.StateMachine;
            return stateMachine == null ? null : new P.VendorSpecific
            {
                Landalia = new P.Landalia
                {
                    retriesForStateChange = stateMachine.SetRetries,
                    retriesForStateChangeToPreop = stateMachine.SetRetriesForPreop,
                },
            };
        }

        /// <summary>The sync units with their frame options.</summary>
        internal static P.Su[] ToParameter(this E.SyncUnit[] syncUnits)
        {
            return (syncUnits ?? new E.SyncUnit[0]).Select(su => new P.Su
            {
                fdt_name = su.Name,
                separateFrame = su.SeparateFrame,
                separateSu = su.SeparateSyncUnit,
                frameRepeatSupported = su.FrameRepeatSupport,
            }).ToArray();
        }

        private static P.smType ToSmType(E.SyncManagerType type)
        {
            switch (type)
            {
                case E.SyncManagerType.MailboxOut: return P.smType.MBoxOut;
                case E.SyncManagerType.MailboxIn: return P.smType.MBoxIn;
                case E.SyncManagerType.Outputs: return P.smType.Outputs;
                case E.SyncManagerType.Inputs: return P.smType.Inputs;
                default: return P.smType.Unknown;
            }
        }

        private static string ObjectName(E.Dictionary dictionary, ushort index)
        {
            var obj = dictionary?.Objects?.FirstOrDefault(o => o.Index != null && o.Index.Value == index);
            var name = obj?.Name?.FirstOrDefault()?.Value;
            return name ?? string.Format("0x{0:X4}", index);
        }

        private static P.Transition[] ToTransitions(E.Transition[] transitions)
        {
            var map = new Dictionary<E.Transition, P.transitionType>
            {
                { E.Transition.InitToPreoperational, P.transitionType.IP },
                { E.Transition.PreoperationalToSafeoperational, P.transitionType.PS },
                { E.Transition.PreoperationalToInit, P.transitionType.PI },
                { E.Transition.SafeOperationalToPreoperational, P.transitionType.SP },
                { E.Transition.SafeoperationalToOperational, P.transitionType.SO },
                { E.Transition.SafeOperationalToInit, P.transitionType.SI },
                { E.Transition.OperationalToSafeoperational, P.transitionType.OS },
                { E.Transition.OperationalToPreoperational, P.transitionType.OP },
                { E.Transition.OperationalToInit, P.transitionType.OI },
                { E.Transition.InitToBootstrap, P.transitionType.IB },
                { E.Transition.BootstrapToInit, P.transitionType.BI },
                { E.Transition.InitToInit, P.transitionType.II },
                { E.Transition.PreoperationalToPreoperational, P.transitionType.PP },
                { E.Transition.SafeoperationalToSafeoperational, P.transitionType.SS },
            };
            var result = new List<P.Transition>();
            foreach (var transition in transitions ?? new E.Transition[0])
            {
                foreach (var pair in map.Where(p => (transition & p.Key) != 0))
                {
                    result.Add(new P.Transition { transitionType = pair.Value });
                }
            }

            return result.ToArray();
        }
    }
}
