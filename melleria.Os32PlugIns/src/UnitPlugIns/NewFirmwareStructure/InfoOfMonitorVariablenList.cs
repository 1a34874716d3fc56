/*
 * Describes monitor variable lists by an index, a unit family and firmware, a list name and two
 * read codes, and gathers such descriptions in a list. Entries are set once in the constructor and
 * never change afterwards. UnitFamily and UnitFirmware are private properties, so outside code can
 * store them but cannot read them back.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace melleria.Os32PlugIns.UnitPlugIns.NewFirmwareStructure
{
    public class InfoOfMonitorVariablenListEntry
    {
        string _UnitFamily;

        string UnitFamily
        {
            get { return _UnitFamily; }
        }

        string _UnitFirmware;

        string UnitFirmware
        {
            get { return _UnitFirmware; }
        }


        string _ListName;

        public string ListName
        {
            get { return _ListName; }
        }

        string _Variable_Set_Read_Code;
        public string Variable_Set_Read_Code
        {
            get { return _Variable_Set_Read_Code; }
        }

        string _Variable_Ram_Read_Code;
        public string Variable_Ram_Read_Code
        {
            get { return _Variable_Ram_Read_Code; }
        }

        int _Index = 0;

        public int Index
        {
            get { return _Index; }
        }
        /// <summary>
        /// Copies every argument as given without validation, so null strings stay null.
        /// </summary>
        public InfoOfMonitorVariablenListEntry(int Index, string UnitFamily, string UnitFirmware, string ListName, string Variable_Set_Read_Code, string Variable_Ram_Read_Code)
        {
            _Index = Index;
            _UnitFamily = UnitFamily;
            _UnitFirmware = UnitFirmware;

            _ListName = ListName;
            _Variable_Set_Read_Code = Variable_Set_Read_Code;
            _Variable_Ram_Read_Code = Variable_Ram_Read_Code;
        }
    }

    public class InfoOfMonitorVariablenList
    {
        List<InfoOfMonitorVariablenListEntry> _Entries = new List<InfoOfMonitorVariablenListEntry>();

        public List<InfoOfMonitorVariablenListEntry> Entries
        {
            get { return _Entries; }
        }

        public int Count
        {
            get { return _Entries.Count; }
        }

        public InfoOfMonitorVariablenList()
        {
        }

        /// <summary>
        /// Skips null and any entry already held. The entry class does not override Equals, so
        /// Contains matches only the same instance, and two separately built entries with equal
        /// values are both kept. Each Add scans the whole list for this check.
        /// </summary>
        public void Add(InfoOfMonitorVariablenListEntry newEntry)
        {
            if (newEntry == null)
            {
                return;
            }

            if (_Entries.Contains(newEntry))
            {
                return;
            }

                _Entries.Add(newEntry);

        }

        public void Clear()
        {
            _Entries.Clear();
        }
    }
}
