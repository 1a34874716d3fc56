/*
 * Carries the details of a failed download step to handlers: the method that raised it, where it
 * happened, when, a description and the caught exception. Values are set once in the constructor
 * and read afterwards through get-only properties.
 */
using System;

namespace melleria.Update
{
    public class DownLoadErrorEventArgs : System.EventArgs
    {

        /// <summary>
        /// Auslösende Methode
        /// </summary>
        public string Name { get { return _Name; } }


        /// <summary>
        /// Position des Fehlers
        /// </summary>
        public string LogPosition { get { return _LogPosition; } }


        /// <summary>
        /// Zeitpunkt des Fehlers
        /// </summary>
        public string LogTime { get { return _LogTime; } }


        /// <summary>
        /// Fehlerbeschreibung
        /// </summary>
        public string Description { get { return _Description; } }


        /// <summary>
        /// Exceptionobjekt
        /// </summary>
        public Exception ex { get { return _ex; } }
       

        /// <summary>
        /// The single constructor always overwrites these defaults, so a null argument reaches its
        /// property as null rather than as an empty string.
        /// </summary>
        string _Name = "";
        string _LogPosition = "";
        string _LogTime = "";
        string _Description = "";
        Exception _ex = null;
 

        /// <summary>
        /// Konstruktor
        /// </summary>
        public DownLoadErrorEventArgs(string Name, string LogPosition, string LogTime, string Description, Exception ex)
        {
            _Name = Name;
            _LogPosition = LogPosition;
            _LogTime = LogTime;
            _Description = Description;
            _ex = ex;
        }

    }
}
