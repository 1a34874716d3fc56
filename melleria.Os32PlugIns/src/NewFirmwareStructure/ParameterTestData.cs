/*
 * Holds sParameter entries in a list that is exposed directly. It offers Count, Clear, an Add that
 * returns the new count, and an indexer that never throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace melleria.Os32PlugIns.NewFirmwareStructure
{
    public class ParameterTestData
    {
        public List<sParameter> Parameters
        {
            get { return _Parameters; }
        }
        public int Count
        {
            get { return _Parameters.Count; }
        }

        /// <summary>
        /// An index below 0, or not less than Count, returns a new sParameter. Only valid indices
        /// reach the list.
        /// </summary>
        public sParameter this[int index]
        {
            get
            {
                if(index<0)
                {
                    return new sParameter();
                }

                if(index>=_Parameters.Count)
                {
                    return new sParameter();

                }

               
               
               return _Parameters[index];
            
            }
        }
        List<sParameter> _Parameters = new List<sParameter>();

		public ParameterTestData():base()
		{
            _Parameters.Clear();
		}

        public void Clear()
        {
            _Parameters.Clear();
        }

        /// <summary>
        /// Appends without checks. The returned count minus one is the new entry's index.
        /// </summary>
        public int Add(sParameter newentry)
        {
            _Parameters.Add(newentry);

            return _Parameters.Count;
        }


     



    }
}
