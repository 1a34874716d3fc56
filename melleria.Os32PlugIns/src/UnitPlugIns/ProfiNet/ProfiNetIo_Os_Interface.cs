/*
 * Holds fixed-size sets of sFdlMacAdress entries, eight in FdlMacAdresses and four in
 * FdlMacAdressesForApps, plus the constants in ProfiNetFdl. Each set is filled in its constructor.
 * Clear resets the bytes without changing the entry count.
 */
using System;
using System.Collections.Generic;
using melleria.Os32PlugIns.UnitPlugIns;
using melleria.Os32PlugIns;
using melleria.Os32PlugIns.Monitor;
using System.Xml.Serialization;

using melleria.Os32PlugIns.UnitPlugIns.ProfiNet;

namespace melleria.Os32PlugIns.UnitPlugIns.ProfiNet
{
    public class FdlMacAdresses 
    {
        public List<sFdlMacAdress> MacAdresses
        {
            get { return _MacAdresses; }
        }

        List<sFdlMacAdress> _MacAdresses = new List<sFdlMacAdress>();
        public FdlMacAdresses(): base()
        {
            for (int i = 0; i < 8; i++)
            {
                _MacAdresses.Add(new sFdlMacAdress());
            }

        }

        /// <summary>
        /// Zeroes the six MacAddress bytes and the two Reserved bytes of each of the first eight
        /// entries. It needs at least eight entries in the list, which the constructor provides;
        /// removing entries through MacAdresses makes this throw.
        /// </summary>
        public unsafe void Clear()
        {
            for (int i = 0; i < 8; i++)
            {
                sFdlMacAdress E = _MacAdresses[i];

                E.MacAddress[0] = 0;
                E.MacAddress[1] = 0;
                E.MacAddress[2] = 0;
                E.MacAddress[3] = 0;
                E.MacAddress[4] = 0;
                E.MacAddress[5] = 0;
                
                E.Reserved[0] = 0;
                E.Reserved[1] = 0;

                // Storing E back at index i keeps the change when sFdlMacAdress is a value type,
                // in which case E is only a copy.
                _MacAdresses[i] = E;
            }

        }
    }

    public class FdlMacAdressesForApps
    {
        public List<sFdlMacAdress> MacAdresses
        {
            get { return _MacAdresses; }
        }

        List<sFdlMacAdress> _MacAdresses = new List<sFdlMacAdress>();
        public FdlMacAdressesForApps()
            : base()
        {
            for (int i = 0; i < 4; i++)
            {
                _MacAdresses.Add(new sFdlMacAdress());
            }

        }

        /// <summary>
        /// Performs the same reset as FdlMacAdresses.Clear, but over the four entries this
        /// constructor creates.
        /// </summary>
        public unsafe void Clear()
        {
            for (int i = 0; i < 4; i++)
            {
                sFdlMacAdress E = _MacAdresses[i];

                E.MacAddress[0] = 0;
                E.MacAddress[1] = 0;
                E.MacAddress[2] = 0;
                E.MacAddress[3] = 0;
                E.MacAddress[4] = 0;
                E.MacAddress[5] = 0;

                E.Reserved[0] = 0;
                E.Reserved[1] = 0;

                _MacAdresses[i] = E;
            }

        }
    }



    public class ProfiNetFdl
    {
        /// <summary>
        /// All 64 bits are set, the same value as UInt64.MaxValue.
        /// </summary>
        public const UInt64 l = 0xFFFFFFFFFFFFFFFF;
        public const string cSTART_STRING = "ProductData>";
        public const string cEnd_STRING = "<ProductData";
        public ProfiNetFdl()
        {
        }
    }
}
