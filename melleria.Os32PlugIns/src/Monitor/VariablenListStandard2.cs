/*
 * Keeps the monitor variable sets in a dictionary keyed by integer Id, seeded with a single
 * "STANDARD" set under key 0. LoadXml reads the Default and Select numbers and lets existing sets
 * load their own child elements. GetXml writes the same shape back. SetCurrent and LoadXml choose
 * the current set, and SetCurrent raises CurrentChanged. SetFileWrapper hands one file wrapper to
 * every set it holds at the time of the call. LoadMonitorDataFromUnit uses that wrapper to read a
 * block of packed monitor records and a matching block of integers, then pushes them into the
 * children of a set by position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using melleria.Os32PlugIns.UnitPlugIns;
using melleria.Os32PlugIns.Wrapper;
using System.Runtime.InteropServices;
using melleria.protocol.Lecom;


namespace melleria.Os32PlugIns.Monitor
{

    /// <summary>
    /// Monitor variable sets list
    /// </summary>
    public class VariablenListStandard2 : ICloneable
    {

        #region Member

        /// <summary>
        /// Keyed by each set's Id. LoadXml never adds keys, so only sets already present here can
        /// be filled from XML.
        /// </summary>
        private Dictionary<int, VariablenStandard2> _Entries = new Dictionary<int, VariablenStandard2>();

        private int _Default = 0;
        /// <summary>
        /// Can name a key that has no entry, because LoadXml stores it without checking.
        /// CurrentVariablen then keeps pointing at the previous set.
        /// </summary>
        private int _Select = 0;
        private VariablenStandard2 _CurrentVariablen = null;
        private event EventHandler<EventArgs> _CurrentChanged = null;
        private Os32FileWrapper _FileWrapper = null;
        private object _Parent = null;
        #endregion

        #region Properties

        public string Name
        {
            get { return "VariablenListStandard2"; }
        }
        public Dictionary<int, VariablenStandard2> Entries
        {
            get { return _Entries; }
        }

        public void Clear()
        {
            _Entries.Clear();
        }

        public bool Exist(int Key)
        {
            return _Entries.ContainsKey(Key);
        }

        public int Default
        {
            get { return _Default; }
        }

        public int Select
        {
            get { return _Select; }
        }

        public VariablenStandard2 CurrentVariablen
        {
            get { return _CurrentVariablen; }
        }

        /// <summary>
        /// An unknown Id is ignored entirely, without any change of selection and without an event.
        /// </summary>
        public void SetCurrent(int Id)
        {
            if (Exist(Id))
            {
                _Select = Id;
                _CurrentVariablen = _Entries[Id];
                OnCurrentChanged(_CurrentVariablen);
            }
        }

        private void OnCurrentChanged(Variablen Current)
        {
            if (_CurrentChanged != null)
            {
                lock (_CurrentChanged)
                {
                    // The sender is the newly selected set, not this list.
                    _CurrentChanged(Current, new EventArgs());
                }
            }
        }

        public event EventHandler<EventArgs> CurrentChanged
        {
            // A handler is stored only while none is attached, so later subscriptions are dropped
            // until the current one is removed.
            add
            {
                if (_CurrentChanged == null)
                {
                    _CurrentChanged += value;
                }
            }
            remove
            {
                if (_CurrentChanged != null)
                {
                    lock (_CurrentChanged)
                    {
                        _CurrentChanged -= value;
                    }
                }
            }
        }

        /// <summary>
        /// A null or empty source returns false and leaves the current entries untouched.
        /// </summary>
        public bool Update(VariablenListStandard2 Source)
        {
            if (Source == null)
            {
                return false;
            }
            else
            {
                if (Source.Entries.Count == 0)
                {
                    return false;
                }
                else
                {
                    // Replacing every entry also drops the seeded key 0 unless the source has a
                    // set with that Id. Two copies with the same Id make Dictionary.Add throw an
                    // ArgumentException.
                    _Entries.Clear();
                    foreach (VariablenStandard2 v in Source.Entries.Values)
                    {
                        VariablenStandard2 n = new VariablenStandard2(v);
                        _Entries.Add(n.Id, n);
                    }
                }
            }
            return true;
        }

        public Os32FileWrapper FileWrapper
        {
            get { return _FileWrapper; }
        }

        /// <summary>
        /// Sets added later, for example by Update, do not receive the wrapper unless this is
        /// called again.
        /// </summary>
        public void SetFileWrapper(ref Os32FileWrapper Source)
        {
            _FileWrapper = Source;

            foreach (Variablen e in _Entries.Values)
            {
                e.SetFileWrapper(ref _FileWrapper);
            }
        }
        public object Parent
        {
            get
            {
                return _Parent;
            }
            set
            {
                _Parent = value;
            }
        }
        #endregion


        #region Handling

        public VariablenListStandard2()
        {
            GeneratedFirstEntry();
        }

        private void GeneratedFirstEntry()
        {
            VariablenStandard2 NewVariablen;
            NewVariablen = new VariablenStandard2();
            NewVariablen.Name = "STANDARD";
            NewVariablen.Parent = this;
            _Entries.Add(0, NewVariablen);
            _CurrentVariablen = _Entries[0];
        }

        /// <summary>
        /// Any exception is caught and reported as false, but sets loaded before the failure stay
        /// loaded.
        /// </summary>
        public bool LoadXml(XmlNode XmlRoot)
        {
            try
            {
                if (XmlRoot == null)
                {
                    return false;
                }
                // ok entry gefunden



                string tvar;
                int tint = 0;
                // A missing or non-numeric attribute comes back as "" or fails TryParse, and in
                // both cases the previous value is kept.
                tvar = GetAttributeValue(XmlRoot, "Default");

                if (tvar != "")
                {
                    if (Int32.TryParse(tvar, out tint))
                    {
                        _Default = tint;
                    }
                }
                tvar = GetAttributeValue(XmlRoot, "Select");
                if (tvar != "")
                {
                    if (Int32.TryParse(tvar, out tint))
                    {
                        _Select = tint;
                    }
                }

                foreach (XmlNode nn in XmlRoot.ChildNodes)
                {
                    switch (nn.Name)
                    {
                        case "Variablen":
                            // For example, with Select="3" and only key 0 present, _Select becomes
                            // 3 while the current set stays at key 0.
                            int ii = GetIdFromNode(nn);
                            if (_Entries.ContainsKey(ii))
                            {
                                if (_Entries[ii].LoadXml(nn))
                                {
                                    // The current set changes only when the selected set's own
                                    // LoadXml succeeds, which happens after Select has already
                                    // been read above.
                                    if (_Select == ii)
                                    {
                                        _CurrentVariablen = _Entries[ii];
                                    }
                                }
                            }
                            break;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                string te = ex.Message;
                return false;
            }

        }

        /// <summary>
        /// Returns -1 when there is no Id attribute or it is empty, and -10 when it is not an
        /// integer. Neither value can match the seeded key 0.
        /// </summary>
        private int GetIdFromNode(XmlNode XmlRoot)
        {
            int retVal = -1;
            string tempnstr = "";
            // Try to find an correct attribute wiith the identifer
            foreach (XmlAttribute xa in XmlRoot.Attributes)
            {
                switch (xa.Name)
                {
                    case "Id":
                        tempnstr = xa.InnerText;
                        break;
                }
            }
            if (tempnstr.Length > 0)
            {
                if (!Int32.TryParse(tempnstr, out retVal))
                {
                    retVal = -10;
                }
            }
            return retVal;
        }

        public XmlNode GetXml(XmlDocument XmlDoc)
        {
            if (XmlDoc == null)
            {
                return null;
            }


            XmlNode RetVal = XmlDoc.CreateElement("VariablenList");

            RetVal.Attributes.Append(ErzeugeXmlAttribute(XmlDoc, "Default", _Default.ToString()));
            RetVal.Attributes.Append(ErzeugeXmlAttribute(XmlDoc, "Select", _Select.ToString()));

            XmlNode DriveEntry;

            // Children follow the dictionary's enumeration order, and a set whose GetXml returns
            // null is left out.
            foreach (VariablenStandard2 e in _Entries.Values)
            {
                if ((DriveEntry = e.GetXml(XmlDoc)) != null)
                {
                    RetVal.AppendChild(DriveEntry);
                }
            }
            return RetVal;
        }
        /// <summary>
        /// With ErrorLogging false this is identical to the single-argument overload. With true,
        /// the flag is passed on to each set's GetXml.
        /// </summary>
        public XmlNode GetXml(XmlDocument XmlDoc, bool ErrorLogging)
        {
            if (XmlDoc == null)
            {
                return null;
            }
            if (!ErrorLogging)
            {
                return GetXml(XmlDoc);
            }

            XmlNode RetVal = XmlDoc.CreateElement("VariablenList");

            RetVal.Attributes.Append(ErzeugeXmlAttribute(XmlDoc, "Default", _Default.ToString()));
            RetVal.Attributes.Append(ErzeugeXmlAttribute(XmlDoc, "Select", _Select.ToString()));

            XmlNode DriveEntry;

            foreach (VariablenStandard2 e in _Entries.Values)
            {
                if ((DriveEntry = e.GetXml(XmlDoc, ErrorLogging)) != null)
                {
                    RetVal.AppendChild(DriveEntry);
                }
            }
            return RetVal;
        }

        private XmlAttribute ErzeugeXmlAttribute(XmlDocument XmlDoc, string Name, string Value)
        {
            XmlAttribute RetVal = XmlDoc.CreateAttribute(Name);
            RetVal.InnerText = Value;
            return RetVal;
        }


        private string GetAttributeValue(XmlNode XmlRoot, string Name)
        {
            if (XmlRoot == null)
            {
                return "";
            }
            // The name must match exactly, including case. A missing attribute and an empty one
            // both yield "".
            foreach (XmlAttribute xa in XmlRoot.Attributes)
            {
                if (xa.Name.Equals(Name, StringComparison.InvariantCulture))
                {
                    return xa.InnerText;
                }
            }
            return "";
        }

        public object Clone()
        {
            return null;
        }

        private bool LoadMonitorDataFromUnit(UnitPlugIns.NewFirmwareStructure.InfoOfMonitorVariablenListEntry source, ref VariablenStandard2 target)
        {
            if (_FileWrapper == null)
            {
                return false;
            }

            Os32FileWrapper.sResultByteArray sba = new Os32FileWrapper.sResultByteArray();

            LecomStandard.Code tcode = new LecomStandard.Code();

            // The read code is validated before it is assigned, and an invalid code ends the load
            // with false before anything is read.
            if (!tcode.IsCode(source.Variable_Set_Read_Code))
            {
                return false;
            }
            tcode.Value = source.Variable_Set_Read_Code;

            // Reads at most 64 * 1024 = 65536 bytes, and a negative Result counts as failure.
            sba = _FileWrapper.ReadByteArray(tcode, 64 * 1024);
            if (sba.Result < 0)
            {
                return false;
            }

            int ilen = sba.Value.Length;

            int iStructSize = Marshal.SizeOf(typeof(UnitPlugIns.NewFirmwareStructure.sMonitor));
            // This counts only whole records. For example, with a record size of 20 bytes and 50
            // bytes read, the count is 2.
            int lustructural = ilen / iStructSize;
            UnitPlugIns.NewFirmwareStructure.sMonitor ts;
            UnitPlugIns.NewFirmwareStructure.MonitorTestData loadmonitortestdata = new UnitPlugIns.NewFirmwareStructure.MonitorTestData();
            int offset = 0;
            int loadedcount = 0;
            // The loop steps by the record size. A trailing partial record is rejected by
            // ByteArrayToStruct and skipped. With 50 bytes and 20-byte records, offsets 0 and 20
            // decode, offset 40 fails and the loop ends at 60.
            while (ilen > offset)
            {
                object myitem = ByteArrayToStruct(sba.Value, offset);
                if (myitem != null)
                {

                    ts = (UnitPlugIns.NewFirmwareStructure.sMonitor)myitem;
                    loadmonitortestdata.Add(ts);
                    ++loadedcount;
                }
                offset += iStructSize;
            }


            if (!tcode.IsCode(source.Variable_Ram_Read_Code))
            {
                return false;
            }
            tcode.Value = source.Variable_Ram_Read_Code;

            sba = _FileWrapper.ReadByteArray(tcode, 64 * 1024);
            if (sba.Result < 0)
            {
                return false;
            }
            // One integer is expected per whole record from the first read. If fewer bytes than a
            // single record arrived, this count is 0 and the conversion below returns false.
            int actnumberofintvalues = lustructural;
            int[] mhwarr = new int[actnumberofintvalues];
            if (!ByteArrayToRefIntArray(sba.Value, 0, actnumberofintvalues, ref mhwarr))
            {
                return false;
            }

            // Updates as many children as the set, the decoded monitors and the value array
            // all provide.
            int updatecount = Math.Min(Math.Min(loadedcount, mhwarr.Length), target.Children.Count());
            for (int i = 0; i < updatecount; ++i)
            {
                target.Children[i].UpdateWithNewParotocollData(loadmonitortestdata.Monitors[i],mhwarr[i]);

            }


            return true;
        }

        /// <summary>
        /// Returns the boxed sMonitor found at offset, or null when the array is null or too short
        /// to hold a full record there.
        /// </summary>
        private static object ByteArrayToStruct(byte[] array, int offset)
        {
            if (array == null)
                return null;


            int size = Marshal.SizeOf(typeof(UnitPlugIns.NewFirmwareStructure.sMonitor));


            if (array.Length < size) return null;
            if (offset < 0 || offset + size > array.Length) return null;
            object ret;
            // The array is pinned so its address stays fixed while PtrToStructure reads from it,
            // and the finally block releases the pin even if marshaling throws.
            GCHandle pArray = GCHandle.Alloc(array, GCHandleType.Pinned);
            try
            {
                System.IntPtr pBuffer = pArray.AddrOfPinnedObject();
                pBuffer = pBuffer + offset;
                ret = Marshal.PtrToStructure(pBuffer, typeof(UnitPlugIns.NewFirmwareStructure.sMonitor));

            }
            finally
            {
                pArray.Free();
            }
            return ret;
        }
        /// <summary>
        /// Copies numberofentries 32-bit integers, 4 bytes each, in the machine's byte order. Every
        /// argument is range-checked first, so a false result means nothing was written.
        /// </summary>
        private static bool ByteArrayToRefIntArray(byte[] source, int offset, int numberofentries, ref int[] destination)
        {
            if (source == null) return false;
            if (offset < 0) return false;
            if (numberofentries < 1) return false;
            int requiredlen = numberofentries * 4;
            if (source.Length < requiredlen) return false;
            if (offset < 0 || offset + requiredlen > source.Length) return false;
            if (destination == null)
            {
                return false;
            }
            if (numberofentries > destination.Length)
            {
                return false;
            }
            GCHandle pArray = GCHandle.Alloc(source, GCHandleType.Pinned);
            try
            {
                System.IntPtr pBuffer = pArray.AddrOfPinnedObject();
                pBuffer = pBuffer + offset;
                // Marshal.Copy fills the destination from index 0. Entries beyond numberofentries
                // in a longer array are left as they were.
                Marshal.Copy(pBuffer, destination, 0, numberofentries);
            }
            finally
            {
                pArray.Free();
            }
            return true;
        }

        #endregion


    }
}
