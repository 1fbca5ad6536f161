/*
 * Provider that answers no query: each Has method returns false and each Get method throws
 * NotSupportedException, so callers have to check the matching Has method before calling a Get
 * method.
 */
using System.Collections.Generic;
using System.IO;
using Landalia.MachineConfig.Catalogs.Machines;

namespace Landalia.MachineConfig
{
    internal class NullProductInformationProvider : IProductInformationProvider
    {
        public bool HasImage(string identifier)
        {
            return false;
        }

        public byte[] GetImage(string identifier, out string format)
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Forwards with MachineClass.Unknown, so both overloads give the same answer.
        /// </summary>
        public bool HasIcon(string identifier)
        {
            return HasIcon(identifier, MachineClass.Unknown);
        }

        public bool HasIcon(string identifier, MachineClass machineClass)
        {
            return false;
        }

        public Stream GetIcon(string identifier)
        {
            return GetIcon(identifier, MachineClass.Unknown);
        }

        public Stream GetIcon(string identifier, MachineClass machineClass)
        {
            throw new System.NotSupportedException();
        }

        public bool HasProductInformation(string identifier)
        {
            return false;
        }

        public IEnumerable<ProductInformation> GetProductInformation(string identifier)
        {
            throw new System.NotSupportedException();
        }
    }
}
