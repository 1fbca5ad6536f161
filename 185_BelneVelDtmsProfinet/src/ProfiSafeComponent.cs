using Syritia.Components;
using Syritia.Fdt.Container;
using BelneVel.Dtms.Common.Enums;
using BelneVel.Dtms.Common.Interfaces.Profinet;

namespace BelneVel.Dtms.Profinet
{
    /// <summary>
    /// Helper to calculate data lenght of profisafe data
    /// </summary>
    public class ProfiSafeComponent : SyritiaComponent, IProfiSafe
    {
        /// <summary>
        /// Finds DTM
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="fdt"></param>
        /// <returns></returns>
        private T FindDtmType<T>(ISyritiaFdtContainer fdt)
        {
            // Searches depth first in child order and returns the first match, so with several
            // matching DTMs the earliest in the tree wins.
            foreach (IProjectNode node in fdt.Project.Children)
            {
                if (node.EncapsulatedObject is T)
                {
                    return (T)node.EncapsulatedObject;
                }

                T dtm = FindDtmType<T>(node);
                if (dtm != null)
                {
                    return dtm;
                }
            }

            return default(T);
        }

        /// <summary>
        /// Finds DTM
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="node"></param>
        /// <returns></returns>
        private T FindDtmType<T>(IProjectNode node)
        {
            if (node.EncapsulatedObject is T)
            {
                return (T)node.EncapsulatedObject;
            }

            foreach (IProjectNode project in node.Children)
            {
                T dtm = FindDtmType<T>(project);
                if (dtm != null)
                {
                    return dtm;
                }
            }

            return default(T);
        }

        /// <summary>
        /// Getter for data length
        /// </summary>
        /// <param name="fdtContainer"></param>
        /// <returns></returns>
        private uint GetDataLen(object fdtContainer)
        {
            // Input and output lengths are always equal. Modes not listed here yield 0, the same
            // as None.
            switch (GetProfiSafeMode(fdtContainer))
            {
                default:
                    return 0u;
                case ProfiSafeMode.None:
                    return 0u;
                case ProfiSafeMode.Profisafe58:
                case ProfiSafeMode.OnlySafetyTimeAdress58:
                    return 12u;
                case ProfiSafeMode.Profisafe16:
                case ProfiSafeMode.OnlySafetyTimeAdress16:
                    return 13u;

            }
        }

        /// <summary>
        /// Getter for inputdata length
        /// </summary>
        /// <param name="fdtContainer"></param>
        /// <returns></returns>
        public uint GetInDataLen(object fdtContainer)
        {
            return GetDataLen(fdtContainer);
        }

        /// <summary>
        /// Getter for outputdata length
        /// </summary>
        /// <param name="fdtContainer"></param>
        /// <returns></returns>
        public uint GetOutDataLen(object fdtContainer)
        {
            return GetDataLen(fdtContainer);
        }

        /// <summary>
        /// Getter for profi safe mode
        /// </summary>
        /// <param name="fdtContainer"></param>
        /// <returns></returns>
        public ProfiSafeMode GetProfiSafeMode(object fdtContainer)
        {
            // fdtContainer must be an ISyritiaFdtContainer. Anything else yields null here, and the
            // search then throws NullReferenceException.
            var fdt = fdtContainer as ISyritiaFdtContainer;
            var profiSafeDtm = FindDtmType<IProfinetConfigParameters>(fdt);
           // With no matching DTM in the project there is no safety data, so both lengths become
           // 0.
           if (profiSafeDtm == null)
           {
               return ProfiSafeMode.None;
           }

            // The found object must also implement IProfinetDeviceStack, or this cast throws
            // InvalidCastException.
            return profiSafeDtm.ProfiSafeMode;
        }
    }

}
