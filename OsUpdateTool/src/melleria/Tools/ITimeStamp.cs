using System;

namespace melleria.Tools
{
    /// <summary>
    /// Timestamp whose text form follows a fixed Format; it has only getters, so it is immutable
    /// through this interface.
    /// </summary>
    public interface ITimeStamp
    {
        /// <summary>
        /// Das geforderte Format. Das Format darf beim Setzen nicht überschrieben werden
        /// </summary>
        string Format { get;}


        /// <summary>
        /// Der String-Wert des Zeitstempels.
        ///Das Zurückgebene Format muss den in Format geforderten entsprechen.
        ///Wird der von Format geforderte Zeitstempel nicht eingehalten, wird stattdessen
        ///IsCorrectInitialized auf falsch gesetzt
        /// </summary>
        string Value { get;}

        /// <summary>
        /// Die .Net konforme DateTime
        /// </summary>
        DateTime DateTime { get;}

        /// <summary>
        /// Prüft ob die Instamz ordentlich initialisiert wurde
        /// </summary>
        bool IsCorrectInitialized { get;}

       
   }
}
