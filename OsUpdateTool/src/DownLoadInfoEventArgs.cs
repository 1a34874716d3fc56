/*
 * Carries an informational download message to handlers: the reporting method, a position, a time
 * and a description. Unlike the error arguments it holds no exception. Values are fixed at
 * construction and exposed read-only.
 */
using System;

namespace melleria.Update
{
    public class DownLoadInfoEventArgs : System.EventArgs
    {

        /// <summary>
        /// Auslösende Methode
        /// </summary>
        public string Name { get { return _Name; } }


        /// <summary>
        /// Position der Information
        /// </summary>
        public string LogPosition { get { return _LogPosition; } }


        /// <summary>
        /// Zeitpunkt der Information
        /// </summary>
        public string LogTime { get { return _LogTime; } }


        /// <summary>
        /// Informationsbeschreibung
        /// </summary>
        public string Description { get { return _Description; } }

      

        /// <summary>
        /// The only constructor always overwrites these defaults, so a null passed in comes back as
        /// null from the matching property.
        /// </summary>
        string _Name = "";
        string _LogPosition = "";
        string _LogTime = "";
        string _Description = "";

        /// <summary>
        /// Konstruktor
        /// </summary>
        public DownLoadInfoEventArgs(string Name, string LogPosition, string LogTime, string Description)
        {
            _Name = Name;
            _LogPosition = LogPosition;
            _LogTime = LogTime;
            _Description = Description;
        }
    }
}
