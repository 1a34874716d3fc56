/*
 * Keeps UpdateEntry objects by their Key, with case-sensitive lookup, an indexer that returns null
 * for unknown keys and an Add that refuses duplicates.
 */
using System.Collections.Generic;

namespace melleria.Update
{
    public class UpdateListe
    {
        #region Public Properties
        /// <summary>
        /// alle eingestellten UpdateEntries des FileInfo
        /// </summary>
        public Dictionary<string, UpdateEntry> Entries { get { return _Entries; } }

        /// <summary>
        /// An empty or unknown key returns null instead of throwing.
        /// </summary>
        public UpdateEntry this[string key] { get { if (!Exist(key)) return null; return _Entries[key]; } }
        #endregion

        #region Private Variables
        private Dictionary<string, UpdateEntry> _Entries = new Dictionary<string, UpdateEntry>();
        #endregion

        #region Public Costructors
        public UpdateListe()
        {
        }
        #endregion

        #region Public Methods
        public void Clear()
        {
            _Entries.Clear();
        }

        public bool Exist(string Key)
        {
            if (string.IsNullOrEmpty(Key)) return false;
            return _Entries.ContainsKey(Key);
        }

        public bool Add(UpdateEntry newentry)
        {
            if (newentry == null) return false;
            string newKey = newentry.Key;
            // A duplicate key leaves the existing entry in place and returns false, so the first
            // entry added wins.
            if (Exist(newKey)) return false;
            this._Entries.Add(newKey, newentry);

            return true;
        }
        #endregion
    }
}
