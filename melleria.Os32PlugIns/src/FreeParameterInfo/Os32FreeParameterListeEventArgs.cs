using System;

namespace melleria.Os32PlugIns.FreeParameterInfo
{
    /// <summary>
    /// Carries a detached set of free parameter menus (FreeParameterListe.Clone) whose values the
    /// panel takes over in Os32DataUpdate.
    /// </summary>
    public class Os32FreeParameterListeEventArgs : EventArgs
    {
        private FreeParameterMenuesBase _ParameterListe;

        public FreeParameterMenuesBase ParameterListe
        {
            get { return _ParameterListe; }
        }

        public Os32FreeParameterListeEventArgs(FreeParameterMenuesBase ParameterListe)
        {
            _ParameterListe = ParameterListe;
        }
    }
}
