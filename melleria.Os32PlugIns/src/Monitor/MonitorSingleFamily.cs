using System.IO;
using System.Xml;
using System.Collections.Generic;
using melleria.Os32PlugIns.Wrapper;

namespace melleria.Os32PlugIns.Monitor
{
  //alle Software-Versionen eines MonitorFamilies
  public class MonitorSingleFamily : IMonitorFamilyBase<MonitorUnit>
  {
    private string _Name = "SINGLE";
    private string _FileVersion = "1.1.0.0";
    private FileInfo _FileInfo = null;
    private eMonitorFamilyType _eFamilyType = eMonitorFamilyType.Single;
    private Os32FileWrapper _FileWrapper = null;
    private Dictionary<string, MonitorUnit> _UnitList = new Dictionary<string, MonitorUnit>();
    private XmlDocument _xmlDoc = new XmlDocument();
    public string Name { get { return _Name.ToUpper(); } }
    public string FileVersion { get { return _FileVersion; } }
    public FileInfo FileInfo { get { return _FileInfo; } }
    public eMonitorFamilyType FamilyType { get { return _eFamilyType; } }
    public Os32FileWrapper FileWrapper { get { return _FileWrapper; } }
    /// <summary>
    /// Only units already in the list get the wrapper; units loaded later are not passed it here.
    /// </summary>
    public void SetFileWrapper(ref Os32FileWrapper Source)
    {
      _FileWrapper = Source;
      foreach (MonitorUnit unit in _UnitList.Values)
      {
         unit.SetFileWrapper(ref _FileWrapper);
      }
    }
    public string ClassTypeName { get { return (this.GetType().Name); } }
    public Dictionary<string, MonitorUnit> UnitList { get { return _UnitList; } }
    public void Clear()
    {
      _UnitList.Clear();
    }
    /// <summary>
    /// Null or empty gives false; the lookup is case-sensitive.
    /// </summary>
    public bool Exist(string SoftwareVersion)
    {
      if (string.IsNullOrEmpty(SoftwareVersion) == true) return false;
      return _UnitList.ContainsKey(SoftwareVersion);
    }
    public MonitorUnit this[string SoftwareVersion]
    {
      get 
      {
        if (_UnitList.ContainsKey(SoftwareVersion) == false) return null;
        return _UnitList[SoftwareVersion]; 
      }
    }
    public MonitorSingleFamily() { }
    /// <summary>
    /// Keeps the caller's FileInfo object itself. Returns false if the file is missing, the Monitor
    /// or Family node is missing, the version or name does not match, or on any exception, which
    /// includes an empty document whose root is null.
    /// </summary>
    public bool Load(FileInfo DataFile)
    {
      _FileInfo = DataFile;
      if((_FileInfo == null) || (_FileInfo.Exists == false)) return false;
      try
      {
        _xmlDoc.Load(_FileInfo.FullName);
        XmlNode root = _xmlDoc.DocumentElement;
        XmlNode monitornode = GetMonitorNode(root);
        if (monitornode == null) return false;
        XmlNode familynode = this.GetFamilyNode(monitornode);
        if (familynode == null) return false;
        if (this.CheckFamilyName(familynode) == false) return false;
        // Units are keyed by Name, not by software version; for equal names the first unit is
        // kept.
        foreach (XmlNode entry in familynode.ChildNodes)
        {
          switch (entry.Name)
          {
            case "Unit":
              MonitorUnit unit = new MonitorUnit(this);
              unit.eParentFamilyType = _eFamilyType;
              if (unit.LoadXml(entry) == true)
              {
                if (_UnitList.ContainsKey(unit.Name) == false)
                  _UnitList.Add(unit.Name, unit);
              }
              break;
          }
        }
        return true;
      }
      catch { return false; }
    }
    /// <summary>
    /// Unlike Load, there is no try/catch, so errors while writing reach the caller.
    /// </summary>
    public bool Save()
    {
      if (_FileInfo == null) return false;
      XmlDeclaration xmldec = _xmlDoc.CreateXmlDeclaration("1.0", "utf-8", "yes");
      XmlNode root = GetRootNode();
      _xmlDoc.RemoveAll();
      _xmlDoc.AppendChild(root);
      _xmlDoc.InsertBefore(xmldec, root);
      _xmlDoc.Save(_FileInfo.FullName);
      return true;
    }
    public bool Save(FileInfo TargetFile)
    {
      // Set before the null check, so a null target also clears the stored file.
      _FileInfo = TargetFile;
      if (_FileInfo == null) return false;
      XmlDeclaration xmldec = _xmlDoc.CreateXmlDeclaration("1.0", "utf-8", "yes");
      XmlNode root = GetRootNode();
      _xmlDoc.RemoveAll();
      _xmlDoc.AppendChild(root);
      _xmlDoc.InsertBefore(xmldec, root);
      _xmlDoc.Save(_FileInfo.FullName);
      return true;
    }
    private XmlNode GetMonitorNode(XmlNode Root)
    {
      XmlNode monitorNode = null;
      foreach (XmlNode node in Root.ChildNodes)
      {
        switch (node.Name)
        {
          case "Monitoring":
            foreach (XmlNode def in node.ChildNodes)
            {
              switch (def.Name)
              {
                case "Monitor":
                  monitorNode = def;
                  break;
              }
            }
            break;
        }
      }
      return monitorNode;
    }
    private XmlNode GetFamilyNode(XmlNode Root)
    {
      XmlNode monitorNode = null;
      string version = "";
      foreach (XmlAttribute attrib in Root.Attributes)
      {
        switch (attrib.Name)
        {
          case "FileVersion":
            version = attrib.InnerText;
            break;
        }
      }
      if (string.IsNullOrEmpty(version) == true) return monitorNode;
      if (_FileVersion.Equals(version) == false) return monitorNode;
      foreach (XmlNode node in Root.ChildNodes)
      {
        switch (node.Name)
        {
          case "Family": return node;
        }
      }
      return monitorNode;
    }
    /// <summary>
    /// Compares with the stored "SINGLE" case-sensitively, so "Single" is rejected, though the Name
    /// property returns the upper-cased value.
    /// </summary>
    private bool CheckFamilyName(XmlNode XmlRoot)
    {
      if (XmlRoot == null) return false;
      string famname = "";
      foreach (XmlAttribute attrib in XmlRoot.Attributes)
      {
        switch (attrib.Name)
        {
          case "Name":
            famname = attrib.InnerText;
            break;
        }
      }
      if (famname.Length == 0) return false;
      if (_Name.Equals(famname) == false) return false;
      return true;
    }
    /// <summary>
    /// Writes only FileVersion on the Monitor node, with no PlugIn or Class, and leaves out units
    /// named "STANDARD".
    /// </summary>
    private XmlNode GetRootNode()
    {
      if (_xmlDoc == null) return null;
      XmlNode root = _xmlDoc.CreateElement("Os60");
      XmlNode monitoring = _xmlDoc.CreateElement("Monitoring");
      XmlNode monitor = _xmlDoc.CreateElement("Monitor");
      monitor.Attributes.Append(this.ErzeugeXmlAttribute(this._xmlDoc, "FileVersion", _FileVersion));
      XmlNode family = GetFamilyNode();
      foreach (MonitorUnit unit in this._UnitList.Values)
      {
        if (unit.Name.Equals("STANDARD") == false)
        {
          XmlNode unitnode = unit.GetXml(this._xmlDoc);
          family.AppendChild(unitnode);
        }
      }
      monitor.AppendChild(family);
      monitoring.AppendChild(monitor);
      root.AppendChild(monitoring);
      return root;
    }
    /// <summary>
    /// FileName and Path are read from _FileInfo, which both Save methods check for null before
    /// calling here.
    /// </summary>
    private XmlNode GetFamilyNode()
    {
      XmlNode family = this._xmlDoc.CreateElement("Family");
      family.Attributes.Append(this.ErzeugeXmlAttribute(this._xmlDoc, "Name", _Name));
      family.Attributes.Append(this.ErzeugeXmlAttribute(this._xmlDoc, "FileName", this._FileInfo.Name));
      family.Attributes.Append(this.ErzeugeXmlAttribute(this._xmlDoc, "Path", this._FileInfo.DirectoryName));
      return family;
    }
    private XmlAttribute ErzeugeXmlAttribute(XmlDocument XmlDoc, string Name, string Value)
    {
      XmlAttribute xmlattrib = XmlDoc.CreateAttribute(Name);
      xmlattrib.InnerText = Value;
      return xmlattrib;
    }
  }
}
