/*
 * Two separate list wrappers, one for sInPut and one for sOutPut. Each exposes its live list, a
 * count, a bounds-checked indexer and an Add that appends without checks. The classes share no
 * state.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace melleria.Os32PlugIns.NewFirmwareStructure
{
    public class InPutTestData
    {
        public List<sInPut> InPuts
        {
            get { return _InPuts; }
        }

        public int Count
        {
            get { return _InPuts.Count; }
        }

        /// <summary>
        /// A negative index, or one at or past Count, returns a new sInPut rather than throwing.
        /// </summary>
        public sInPut this[int index]
        {
            get
            {
                if (index < 0)
                {
                    return new sInPut();
                }

                if (index >= _InPuts.Count)
                {
                    return new sInPut();
                }

                return _InPuts[index];
            }

        }

         List<sInPut> _InPuts = new List<sInPut>();

		public InPutTestData():base()
		{
            _InPuts.Clear();

       }

        public void Clear()
        {
            _InPuts.Clear();
        }

        /// <summary>
        /// Duplicates are appended too. The returned count minus one is the added entry's index.
        /// </summary>
        public int Add(sInPut newentry)
        {
            _InPuts.Add(newentry);

            return _InPuts.Count;
        }


    }

    public class OutPutTestData
    {
        public List<sOutPut> OutPuts
        {
            get { return _OutPuts; }
        }

        public int Count
        {
            get { return _OutPuts.Count; }
        }

        /// <summary>
        /// Follows the same rule as the input indexer: any index outside 0 to Count-1 gives a new
        /// sOutPut.
        /// </summary>
        public sOutPut this[int index]
        {
            get
            {
                if (index < 0)
                {
                    return new sOutPut();
                }

                if (index >= _OutPuts.Count)
                {
                    return new sOutPut();
                }

                return _OutPuts[index];
            }

        }

        List<sOutPut> _OutPuts = new List<sOutPut>();

		public OutPutTestData():base()
		{
             _OutPuts.Clear();
   
		}

        public void Clear()
        {
            _OutPuts.Clear();
        }

        /// <summary>
        /// Returns the new count, one past the added entry's index.
        /// </summary>
        public int Add(sOutPut newentry)
        {
            _OutPuts.Add(newentry);

            return _OutPuts.Count;
        }

      


    }
}
