/*
 * Presents a native network interface as an INetworkInterface. Each property reads through
 * m_pNativeNetworkInterface.GetRef() when it is called, so nothing is cached and two reads can
 * differ if the native side changes. List-valued properties build new managed lists on every
 * access. Dispose(true) releases the owned native handle.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace TorreVio
{
    internal class NetworkInterface : INetworkInterface, IDisposable
    {
        /// <summary>
        /// The native type value is mapped to the managed enum by Helper.ToNetworkInterfaceType
        /// instead of being cast directly.
        /// </summary>
        public virtual INetworkInterface.NetworkInterfaceType InterfaceType => Helper.ToNetworkInterfaceType(m_pNativeNetworkInterface.GetRef().InterfaceType);

        public virtual ulong InterfaceSpeedBitsPerSec => m_pNativeNetworkInterface.GetRef().InterfaceSpeedBitsPerSec;

        public virtual ushort MTUBits => m_pNativeNetworkInterface.GetRef().MTUBits;

        public virtual ulong RxCapacityBytesPerSec => m_pNativeNetworkInterface.GetRef().RxCapacityBytesPerSec;

        public virtual ulong TxCapacityBytesPerSec => m_pNativeNetworkInterface.GetRef().TxCapacityBytesPerSec;

        public virtual List<NetworkInterfaceAddress> Addresses
        {
            get
            {
                // A new list is built on every call, so callers can change it without affecting
                // the native interface or later reads.
                List<NetworkInterfaceAddress> result = new List<NetworkInterfaceAddress>();
                foreach (Galrarel.INetworkInterface.Address_t address in m_pNativeNetworkInterface.GetRef().Addresses)
                {
                    NetworkInterfaceAddress item;
                    // Only the address and subnet mask of each native entry are copied into the
                    // managed struct.
                    item.Address = address.address;
                    item.SubnetMask = address.subnetMask;
                    result.Add(item);
                }
                return result;
            }
        }

        /// <summary>
        /// Copies the native gateway sequence into a new list on every call.
        /// </summary>
        public virtual List<IPAddress> Gateways => new List<IPAddress>(m_pNativeNetworkInterface.GetRef().Gateways);

        public virtual string Name => m_pNativeNetworkInterface.GetRef().Name;

        public virtual string Description => m_pNativeNetworkInterface.GetRef().Description;

        public virtual string FriendlyName => m_pNativeNetworkInterface.GetRef().FriendlyName;

        public virtual string PhysicalAddress => m_pNativeNetworkInterface.GetRef().PhysicalAddress;

        private void ReleaseManaged()
        {
        }

        private void ReleaseUnmanaged()
        {
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                // The finally block disposes the native handle even when ReleaseManaged throws.
                try
                {
                    ReleaseManaged();
                }
                finally
                {
                    m_pNativeNetworkInterface.Dispose();
                }
                // Returning here means ReleaseUnmanaged runs only when disposing is false.
                return;
            }
            ReleaseUnmanaged();
        }
        /// <summary>
        /// This is the public entry point; passing true runs the managed path, which disposes the
        /// native handle.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Skips finalization once the handle has been released.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Owns the native interface. Every property dereferences it, and Dispose(true) is what
        /// releases it.
        /// </summary>
        private readonly Owl.NativeOwner<Galrarel.INetworkInterface> m_pNativeNetworkInterface;
    }
}
