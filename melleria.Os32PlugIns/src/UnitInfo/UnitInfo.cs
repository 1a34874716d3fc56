using System;
using System.Collections.Generic;
using melleria.protocol;
using melleria.protocol.Lecom;
using melleria.Os32PlugIns.Wrapper;

namespace melleria.Os32PlugIns.UnitInfo
{
    /// <summary>
    /// A register of the unit's information read from the connected unit.
    /// </summary>
    public class UnitInfo : UnitInfoBase
    {
        private Os32FileWrapper _FileWrapper;

        /// <summary>
        /// Turns the text read from the unit into the value shown; none keeps it as read.
        /// </summary>
        public Func<string, string> Converter { get; set; }

        public bool IsVisible { get; set; }

        public UnitInfo(UnitInfos Parent, string Name, string Text, LecomStandard.Code Code, IEqualityComparer<string> Comparator, int Id)
            : this(Parent, Name, Text, Code, Comparator, Id, false)
        {
        }

        public UnitInfo(UnitInfos Parent, string Name, string Text, LecomStandard.Code Code, IEqualityComparer<string> Comparator, int Id, bool IsLocked)
            : base(Parent, Name, Text, Code, Comparator, Id, IsLocked)
        {
            IsVisible = true;
        }

        public void SetFileWrapper(ref Os32FileWrapper Source)
        {
            _FileWrapper = Source;
        }

        /// <summary>
        /// Reads the register from the unit: the wrapper's result (1, or a negative
        /// ErrorReporting code; the value stays as it was then).
        /// </summary>
        public int Read()
        {
            if (_FileWrapper == null)
                return ErrorReporting.eError.COMMUNICATION_ERROR;
            string Text;
            int Result = _FileWrapper.Read(Code.Value, out Text);
            if (Result >= 0)
                Update(Converter == null ? Text : Converter(Text));
            return Result;
        }
    }
}
