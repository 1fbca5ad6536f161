/*
 * Delivers an ARP lookup for an IP address: the hardware address or an error.
 */
using System;
using System.Net;
using System.Net.NetworkInformation;

namespace BelneVel.Vrp.Repository
{
    public delegate void ArpAnswerCallback(IPAddress address, PhysicalAddress result, Exception error);
}
