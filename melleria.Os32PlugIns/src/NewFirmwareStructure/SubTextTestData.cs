/*
 * Collects sSubTextEntry values in a list exposed as Texte. Unlike the sibling test-data classes,
 * it has no Clear method.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace melleria.Os32PlugIns.NewFirmwareStructure
{
    public class SubTextTestData
    {
        public int Count
        {
            get { return _Texte.Count; }
        
        }

        public List<sSubTextEntry> Texte
        {
            get { return _Texte;}
        
        }

        /// <summary>
        /// Indices outside 0 to Count-1 return a new sSubTextEntry instead of throwing.
        /// </summary>
        public sSubTextEntry this[int index]
        {
            get
            {
                if (index < 0)
                {
                    return new sSubTextEntry();
                }
                
                if (index >= _Texte.Count)
                {
                    return new sSubTextEntry();
                
                }

              

                return _Texte[index];

            }

        }
        List<sSubTextEntry> _Texte = new List<sSubTextEntry>();

	    public SubTextTestData():base()
		{
            _Texte.Clear();
		}

        /// <summary>
        /// Appends the entry as given and returns the count, so the entry's index is the result
        /// minus one.
        /// </summary>
        public int Add(sSubTextEntry newentry)
        {
            _Texte.Add(newentry);

            return _Texte.Count;
        }
    }
}
