/*
 * Wraps a list of sFreeParameter entries with a bounds-checked indexer and an Add that returns the
 * new count. FreeParameters hands out the live list, so changes made through it show in Count and
 * the indexer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Windows.Forms;

namespace melleria.Os32PlugIns.NewFirmwareStructure
{
    public class FreeParameterTestData
    {
        public List<sFreeParameter> FreeParameters
        {
            get { return _FreeParameters; }
        }

        public int Count
        {
            get { return _FreeParameters.Count; }
        }

        /// <summary>
        /// An index below zero, or at or past Count, yields a newly constructed sFreeParameter
        /// instead of throwing.
        /// </summary>
        public sFreeParameter this[int index]
        {
            get
            {
                if (index < 0)
                {
                    return new sFreeParameter();
                }

                if (index >= _FreeParameters.Count)
                {
                    return new sFreeParameter();

                }

               
               
               return _FreeParameters[index];
            
            }
        }
            List<sFreeParameter> _FreeParameters = new List<sFreeParameter>();

		public FreeParameterTestData():base()
		{
            _FreeParameters.Clear();
		}
        public void Clear()
        {
           _FreeParameters.Clear();
        }

        /// <summary>
        /// Appends without any checks, so duplicates are kept. The new entry's index is the
        /// returned count minus one.
        /// </summary>
        public int Add(sFreeParameter newentry)
        {
            _FreeParameters.Add(newentry);

            return _FreeParameters.Count;
        }

      

    }
}
