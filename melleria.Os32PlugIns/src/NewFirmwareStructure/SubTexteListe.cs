/*
 * Keeps a list of ParameterSubTexteListe groups, each a numbered list of strings. At both levels,
 * the indexer returns a neutral value for a bad index: null for a group, "" for a text. The Add
 * methods skip missing input while still returning the current count. A group's Index is fixed at
 * construction and is not tied to its position in the outer list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
 
namespace melleria.Os32PlugIns.NewFirmwareStructure
{
	public class SubTexteListe
	{

        public List<ParameterSubTexteListe> ListOfAllSubTexteListe
        {
            get { return _ListOfAllSubTexteListe; }
        }
        public int Count
        {
            get { return _ListOfAllSubTexteListe.Count; }
        }

        /// <summary>
        /// Returns null for an index outside 0 to Count-1, so callers must null-check the result.
        /// </summary>
        public ParameterSubTexteListe this[int index]
        {
            get
            {
                if (index < 0)
                {
                    return null;
                }

                if (index >= _ListOfAllSubTexteListe.Count)
                {
                    return null;
                }

                return _ListOfAllSubTexteListe[index];
            }

        }
        
        List<ParameterSubTexteListe> _ListOfAllSubTexteListe = new List<ParameterSubTexteListe>();

		public SubTexteListe():base()
		{
		}

        public void Clear()
        {
            _ListOfAllSubTexteListe.Clear();
        }

        /// <summary>
        /// A null entry is skipped, and the returned count is then unchanged. That unchanged count
        /// is the only sign that nothing was added.
        /// </summary>
        public int Add(ParameterSubTexteListe newentry)
        {
            if (newentry == null)
            {
                return _ListOfAllSubTexteListe.Count;
            }

            _ListOfAllSubTexteListe.Add(newentry);

            return _ListOfAllSubTexteListe.Count;
        }


        public class ParameterSubTexteListe
        {

            public int Index
            {
                get {return _Index;}
            
            }
            public List<string> SubTexte
            {
                get { return _SubTexte; }
            
            }
            public int Count
            {
                get { return _SubTexte.Count; }

            }

            /// <summary>
            /// Any index outside 0 to Count-1 yields an empty string, the same value Add refuses to
            /// store.
            /// </summary>
            public string this[int index]
            {
                get
                {
                    if (index < 0)
                    {   
                        return "";
                    }

                    if (index >= _SubTexte.Count)
                    {
                        return "";

                    }

                    return _SubTexte[index];
                }
            }

            int _Index = 0;

            List<string> _SubTexte = new List<string>();


            public ParameterSubTexteListe():base()
            {

            }

            /// <summary>
            /// Sets the group number once; there is no setter, and the parameterless constructor
            /// leaves it at 0.
            /// </summary>
            public ParameterSubTexteListe(int index)
            {
                _Index = index;
            }

            public void Clear()
            {
               _SubTexte.Clear();

            }

            /// <summary>
            /// Null and empty strings are not stored, so every text held is non-empty unless it was
            /// added through the SubTexte list directly.
            /// </summary>
            public int Add(string newentry)
            {
                if (string.IsNullOrEmpty(newentry))
                {
                    return _SubTexte.Count;
                }
                _SubTexte.Add(newentry);

                return _SubTexte.Count;
            }

        }
	}

}
