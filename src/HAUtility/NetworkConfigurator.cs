using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace HAUtility.Network
{
    public static class NetworkConfigurator
    {
        /// <summary>
        /// The names of this machine's network adapters. False when they cannot be read.
        /// </summary>
        public static bool GetNICList(out List<string> nicList)
        {
            try
            {
                nicList = NetworkInterface.GetAllNetworkInterfaces().Select(nic => nic.Name).ToList();
                return true;
            }
            catch (Exception)
            {
                nicList = null;
                return false;
            }
        }

        /// <summary>
        /// Maps the named adapter to its IPv4 addresses. The map is empty when no adapter has that
        /// name. False when the adapters cannot be read.
        /// </summary>
        public static bool GetIPAddressList(string nicName, out Dictionary<string, List<string>> interfaceList)
        {
            try
            {
                interfaceList = NetworkInterface.GetAllNetworkInterfaces()
                    .Where(nic => nic.Name == nicName)
                    .Take(1)
                    .ToDictionary(nic => nic.Name, nic => nic.GetIPProperties().UnicastAddresses
                        .Where(address => address.Address.AddressFamily == AddressFamily.InterNetwork)
                        .Select(address => address.Address.ToString())
                        .ToList());
                return true;
            }
            catch (Exception)
            {
                interfaceList = null;
                return false;
            }
        }
    }
}
