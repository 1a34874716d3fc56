/*
 * Carries an error report as event data: whether an error occurred, where it happened and a
 * description, all read-only once the object is constructed.
 */
using System;

namespace melleria.Os32PlugIns.Monitor
{
    public class ErrorLoggingArgs : EventArgs
    {

        public bool ErrorOccurred
        {
            get {return _ErrorOccurred; }
        }
        private bool _ErrorOccurred = false;

        public string Position
        {
            get { return _Position; }
        }
        private string _Position = "";

        public string Description
        {
            get { return _Description; }
        }
        private string _Description = "";

        /// <summary>
        /// Keeps the field defaults, so these args report no error with an empty position and
        /// description.
        /// </summary>
        public ErrorLoggingArgs()
        {
        }
        public ErrorLoggingArgs(bool ErrorOccurred, string Position, string Description)
        {
            _ErrorOccurred = ErrorOccurred;
            _Position = Position;
            _Description = Description;
        }
    }
}
