/*
 * Two immutable event argument types that each carry one flag, telling handlers whether something
 * should be shown or enabled.
 */
using System;

namespace melleria.ExternalTools
{
    public class VisibleEventArgs : EventArgs
    {
        public bool Visible
        {
            get
            {
                return _Visible;
            }
        }
        private bool _Visible = false;

        /// <summary>
        /// The value is fixed at construction; the property has no setter.
        /// </summary>
        public VisibleEventArgs(bool Visible)
        {
            _Visible = Visible;
        }
    }

    public class EnabledEventArgs : EventArgs
    {
        public bool Enabled
        {
            get
            {
                return _Enabled;
            }
        }
        private bool _Enabled = false;

        /// <summary>
        /// Set once here and read-only afterwards, like VisibleEventArgs.
        /// </summary>
        public EnabledEventArgs(bool Enabled)
        {
            _Enabled = Enabled;
        }
    }
 }
