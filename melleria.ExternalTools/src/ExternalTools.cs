/*
 * Keeps external tools in a dictionary keyed by tool name and answers lookups and unit queries
 * against it. Add admits each name once and rejects empty names, while the indexer never throws on
 * a missing name. CheckUnitList asks every stored tool whether it handles a unit and reports
 * whether any does.
 */
using System;
using System.Collections.Generic;

namespace melleria.ExternalTools
{
    public class ExternalTools
    {
        #region name
        public static string Name
        {
            get
            {
                return "ExternalTools";
            }
        }
        #endregion

        #region properties

        public ExternalTool this[string programName]
        {
            get
            {
                // Name matching uses the dictionary's default string comparer, so it is
                // case-sensitive.
                if (_Tools.ContainsKey(programName))
                {
                    return _Tools[programName];
                }
                else
                {
                    // A missing name yields a fresh empty tool that is not stored, so callers
                    // never get null but cannot tell a miss from a real entry without Exist.
                    return new ExternalTool();
                }
            }
            set
            {
                // Assignment only replaces existing entries; setting an unknown name is ignored
                // and never adds one.
                if (_Tools.ContainsKey(programName))
                {
                    _Tools[programName] = value;
                }
            }
        }

        /// <summary>
        /// Returns the live dictionary, so changes made through it bypass the empty-name and
        /// duplicate checks in Add.
        /// </summary>
        public Dictionary<string, ExternalTool> Tools
        {
            get
            {
                return _Tools;
            }
        }

        public int Count
        {
            get 
            { 
                return _Tools.Count; 
            }
        }

        #endregion
        
        private Dictionary<string, ExternalTool> _Tools = new Dictionary<string, ExternalTool>();
        
        #region ctor

        public ExternalTools()
        {

        }

        #endregion

        #region public methods

        public void Add(ExternalTool newEntry)
        {
            if (null != newEntry)
            {
                string key = newEntry.Name;
                // With two tools of the same name, the first one added is kept and the later one
                // is dropped without error.
                if ((key.Length > 0) && (!Exist(key)))
                {
                    _Tools.Add(key, newEntry);
                }
            }
        }

        public void Clear()
        {
            _Tools.Clear();
        }

        public bool Exist(string programName)
        {
            // Null or empty names report false instead of letting the dictionary throw on a null
            // key.
            if(string.IsNullOrEmpty(programName))
            {
                return false;
            }

            return _Tools.ContainsKey(programName);
        }

        public bool Remove(string programName)
        {
            if (string.IsNullOrEmpty(programName))
            {
                return false;
            }

            // Gives false both for an absent name and for null or empty input.
            if (_Tools.ContainsKey(programName))
            {
                return _Tools.Remove(programName);
            }

            return false;
        }

        /// <summary>
        /// Check, if ein external Tool exist with the unit in the Unitlist with the SubUnits
        /// </summary>
        public bool CheckUnitList(string unit)
        {
            bool success = false;
            if (null != unit)
            {
                // The unit is upper-cased with the current culture before each tool compares it.
                unit = unit.ToUpper();

                foreach (ExternalTool tool in _Tools.Values)
                {
                    // The non-short-circuit OR means every tool is asked even after one has
                    // matched.
                    success |= tool.CheckUnitList(unit);
                }
            }
            return success;
        }

        #endregion
    }
}
