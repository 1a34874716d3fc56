using System;

namespace melleria.Update
{
    /// <summary>
    /// Typ der als Funktionsdelegate verwendeten Infoklasse
    /// </summary>
    public enum eVerwendungsType
    {
        /// <summary>
        /// Kein Typ angegeben
        /// </summary>
        IsUnknown = 0,


        /// <summary>
        /// Es wird ein Stram an das Delegate zurueckgereicht (FilteredSingleFileLoader)
        /// </summary>
        IsSource = 1,
        

        /// <summary>
        /// Es wird ein String an das Delegate zurueckgereicht (FilteredSingleFileLoader)
        /// </summary>
        IsTarget = 2
    }
}
