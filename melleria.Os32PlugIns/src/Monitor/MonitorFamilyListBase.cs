/*
 * Collects monitor families from a set of files, keyed by upper-cased family name, and always
 * keeps a "STANDARD" family with a "STANDARD" unit that the lookups fall back to. Load replaces
 * the content, Add only adds new families, and DataTransfer and Update also merge units into
 * families already present. Current holds the unit picked by SetCurrent, using the same fallback.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace melleria.Os32PlugIns.Monitor
{
  //Liste mit allen MonitorFamilies (MonitorFamilyBase) eines Standards
  public class MonitorFamilyListBase : ICloneable 
  {
    /// <summary>
    /// Never changed here; it is handed to every family created by this list.
    /// </summary>
    private string _FileVersion = "0.0.0.0";
    private Dictionary<string,MonitorFamilyBase> _Families = new Dictionary<string,MonitorFamilyBase>();
    private MonitorUnitBase _Current = null;
    public string Name { get { return ("MonitorFamilyList"); } }
    public string FileVersion { get { return _FileVersion; } }
    public Dictionary<string, MonitorFamilyBase> Families { get { return _Families; } }
    /// <summary>
    /// The standard entry is rebuilt at once so the fallback lookups keep working after Clear.
    /// </summary>
    public void Clear()
    {
      _Families.Clear();
      this.GenerateStandardEntry();
    }
    /// <summary>
    /// Key rule: upper-cased and cut to five characters unless it is "STANDARD", e.g. "abc12x"
    /// becomes "ABC12". A null argument throws.
    /// </summary>
    public bool Exist(string StandardVersion)
    {
      string family = StandardVersion.ToUpper();
      if (family.Equals("STANDARD") == false)
      {
        if (family.Length > 5) family = family.Substring(0, 5);
      }
      return (_Families.ContainsKey(family));
    }
    public bool Exist(string StandardVersion, string SoftwareVersion)
    {
      string family = StandardVersion.ToUpper();
      if (family.Equals("STANDARD") == false)
      {
        if (family.Length > 5) family = family.Substring(0, 5);
      }
      if (_Families.ContainsKey(family) == false) return false;
      MonitorFamilyBase monitor = _Families[family];
      return (monitor.Exist(SoftwareVersion.ToUpper()));
    }
    /// <summary>
    /// Only upper-cases the key, without the five-character cut of Exist, and gives the STANDARD
    /// family for any unknown key.
    /// </summary>
    public MonitorFamilyBase this[string StandardVersion]
    {
      get 
      {
        string family = StandardVersion.ToUpper();
        if (_Families.ContainsKey(family))
          return _Families[family];
        return _Families["STANDARD"];
      }
    }
    /// <summary>
    /// Gives the STANDARD unit of the STANDARD family when the family or the version is not found.
    /// </summary>
    public MonitorUnitBase this[string StandardVersion, string SoftwareVersion]
    {
      get
      {
        if (this.Exist(StandardVersion, SoftwareVersion) == true)
        {
          string family = StandardVersion.ToUpper();
          if ((family.Equals("STANDARD") == false) && (family.Length > 5)) family = family.Substring(0, 5);
          string software = SoftwareVersion.ToUpper();
          MonitorFamilyBase monitor = _Families[family];
          return monitor[software];
        }
        return _Families["STANDARD"].UnitList["STANDARD"];
      }
    }
    public MonitorUnitBase Current { get { return _Current; } }
    public void SetCurrent(string StandardVersion, string SoftwareVersion)
    {
      _Current = this[StandardVersion, SoftwareVersion];
    }
    /// <summary>
    /// The standard entry must exist before Current can be set from it, or the dictionary lookup
    /// throws.
    /// </summary>
    public MonitorFamilyListBase()
    {
      GenerateStandardEntry();
      _Current = _Families["STANDARD"].UnitList["STANDARD"];
    }
    /// <summary>
    /// The STANDARD family is keyed by its default name and its unit by unit.Name; the fallback
    /// lookups read both under "STANDARD". If the family already exists, only a missing STANDARD
    /// unit is added.
    /// </summary>
    private void GenerateStandardEntry()
    {
      if (_Families.ContainsKey("STANDARD") == false)
      {
        MonitorFamilyBase family = new MonitorFamilyBase(_FileVersion, this);
        MonitorUnitBase unit = new MonitorUnitBase(30);
        family.UnitList.Add(unit.Name, unit);
        _Families.Add(family.Name, family);
      }
      else
      {
        MonitorFamilyBase family = _Families["STANDARD"];
        if (family.Exist("STANDARD") == false)
        {
          MonitorUnitBase unit = new MonitorUnitBase(30);
          family.UnitList.Add(unit.Name, unit);
        }
      }
    }
    public object Clone()
    {
      return (this.MemberwiseClone());
    }
    /// <summary>
    /// Replaces all families with those loaded from the files; files that fail to load or have no
    /// name are skipped, and for equal names the first file wins. Current is not changed here.
    /// </summary>
    public void Load(FileList DataFiles)
    {
      _Families.Clear();
      foreach(FileListEntry entry in DataFiles.FileEntries.Values)
      {
        if(entry.FullFilePath.Length > 0)
        {
          FileInfo File = new FileInfo(entry.FullFilePath);
          MonitorFamilyBase family = new MonitorFamilyBase(_FileVersion, this);
          if(family.Load(File) == true)
          {
            if(family.Name.Length > 0)
            {
              if(_Families.ContainsKey(family.Name.ToUpper()) == false)
                _Families.Add(family.Name.ToUpper(), family);
            }
          }
        }
      }
      // Re-adds the standard entry, since Clear above removed it.
      this.GenerateStandardEntry();
    }
    /// <summary>
    /// Like Load but keeps the existing families and does not rebuild the standard entry.
    /// </summary>
    public void Add(FileList DataFiles)
    {
      foreach (FileListEntry entry in DataFiles.FileEntries.Values)
      {
        if (entry.FullFilePath.Length > 0)
        {
          FileInfo file = new FileInfo(entry.FullFilePath);
          MonitorFamilyBase family = new MonitorFamilyBase(_FileVersion, this);
          if (family.Load(file) == true)
          {
            if (family.Name.Length > 0)
            {
              if (_Families.ContainsKey(family.Name.ToUpper()) == false)
                _Families.Add(family.Name.ToUpper(), family);
            }
          }
        }
      }
    }
    /// <summary>
    /// The result of each family's Save is ignored.
    /// </summary>
    public void Save()
    {
      foreach(MonitorFamilyBase family in _Families.Values)
      {
        family.Save();
      }
    }
    public void ChangePath(string NewPath)
    {
      foreach (MonitorFamilyBase family in _Families.Values)
      {
        family.ChangePath(NewPath);
      }
    }
    public void ChangeRootPath(string NewPath)
    {
      foreach (MonitorFamilyBase family in _Families.Values)
      {
        family.ChangeRootPath(NewPath);
      }
    }
    /// <summary>
    /// Adds families with new names and counts them; families already present are merged through
    /// Update and not counted. The return value is the number of added families.
    /// </summary>
    private int DataTransfer(FileList NewDataFiles)
    {
      int readedfiles = 0;
      foreach (FileListEntry entry in NewDataFiles.FileEntries.Values)
      {
        if (entry.FullFilePath.Length > 0)
        {
          FileInfo File = new FileInfo(entry.FullFilePath);
          MonitorFamilyBase NewFamily = new MonitorFamilyBase(_FileVersion, this);
          if (NewFamily.Load(File) == true)
          {
            if (NewFamily.Name.Length > 0)
            {
              string famname = NewFamily.Name.ToUpper();
              if (_Families.ContainsKey(famname) == false)
              {
                _Families.Add(famname, NewFamily);
                readedfiles++;
              }
              else
              {
                MonitorFamilyBase oldfamily = _Families[famname];
                oldfamily.Update(NewFamily);
              }
            }
          }
        }
      }
      return (readedfiles);
    }
    /// <summary>
    /// New families are added as the same objects held by Source, so both lists then share them;
    /// existing ones are merged. Returns -1 for a null Source, otherwise 1.
    /// </summary>
    public int Update(MonitorFamilyListBase Source)
    {
      if (Source == null) return -1;
      foreach(MonitorFamilyBase sourcefam in Source.Families.Values)
      {
        string famname = sourcefam.Name.ToUpper();
        if(this._Families.ContainsKey(famname) == false)
          this._Families.Add(famname,sourcefam);
        else
        {
          this._Families[famname].Update(sourcefam);
        }
      }
      return 1;
    }
    public override string ToString()
    {
      return (base.ToString());
    }
  }
}
