using System;
using System.Collections.Generic;
using System.IO;

namespace melleria.Os32PlugIns.Monitor
{
    /// <summary>
    /// T is the unit type kept in UnitList.
    /// </summary>
    public interface IMonitorFamilyBase<T>
    {
        /// <summary>
        /// Name of the Family (DS230)
        /// </summary>
        string Name { get; }
        /// <summary>
        /// Version of the embedded Xml-File (in XmlHeader Element VersionInfo)
        /// </summary>
        string FileVersion { get; }
        /// <summary>
        /// File Info for the current Datafile
        /// </summary>
        FileInfo FileInfo { get; }
        /// <summary>
        /// Standard or Sonder Family
        /// </summary>
        eMonitorFamilyType FamilyType { get; }
        /// <summary>
        /// Contains a List of the Unit sits by Standard's und Sonder's
        /// </summary>
        Dictionary<string, T> UnitList { get; }
        /// <summary>
        /// Loads the Data of the Source File
        /// </summary>
        /// <param name="DataFile"></param>
        /// <returns></returns>
        bool Load(FileInfo DataFile);
        /// <summary>
        /// Saves the Family Data to Xml-File (without FileName)
        /// </summary>
        /// <returns></returns>
        bool Save();
    }

    /// <summary>
    /// Also decides how strictly a unit checks its attributes on load: Single checks only that they
    /// are present, Standard also matches the name to the software version.
    /// </summary>
    public enum eMonitorFamilyType
    {
      /// <summary>
      /// Explicit -1 so the later members count on from 0: Single is 0, Standard 1, Sonder 2.
      /// </summary>
      UnKnown = -1,
      /// <summary>
      /// A MDF without Standard or Sonder
      /// </summary>
      Single,
      /// <summary>
      /// A MDF with Standard's and without any Sonder
      /// </summary>
      Standard,
      /// <summary>
      /// A MDF with Sonder's and Standard's
      /// </summary>
      Sonder
    }

}
