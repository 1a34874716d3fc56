/*
 * Holds a unit's info, its output states and its parameter list together as one mutable container,
 * where each reference starts null and is set independently.
 */
using melleria.Os32PlugIns.UnitInfo;
using melleria.Os32PlugIns.Output;
using melleria.Os32PlugIns.ParameterInfo;

namespace melleria.Os32PlugIns.Monitor
{
    public class UnitData
    {
        public UnitData() 
        {

        }
        /// <summary>
        /// Sets all three references back to null, the same state as a new instance, so later reads
        /// return null until each one is assigned again.
        /// </summary>
        public void Clear()
        {
            _UnitInfos = null;
            _States = null;
            _Parameterlist = null;
        }

        private UnitInfosBase _UnitInfos = null;
        public UnitInfosBase UnitInfos
        {
            get { return _UnitInfos;}
            set { _UnitInfos = value; }
        }

        private OutputsBase _States = null;
        public OutputsBase States
        {
            get { return _States; }
            set { _States = value; }
        }

        private ParameterListeBase _Parameterlist = null;
        public ParameterListeBase Parameterlist
        {
            get { return _Parameterlist; }
            set { _Parameterlist = value; }
        }




    }
}
