/*
 * Holds the families of one FileList element in a SortedDictionary ordered by FamilyComparer, plus
 * the usage type and directory copied from the owning OsMonitorParameterInformation. Load creates
 * a family for each Family child, GetXml writes the families back in key order, and CheckingData
 * prunes families whose firmware files are gone. CheckDifference walks this list against another
 * one, sends each family either SetAllToDifferent or its own CheckDifference, and sums their
 * counts. SetXmlHelperClass must be called before Load or GetXml: Load passes the helper to each
 * family, and GetXml calls it directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace melleria.Update
{
    public class OsMonitorParameterFileListInformation
    {
        //======================================
        // Family-dictionary:   Index is the familyname. Inhalt und Bild kann anderer Groß/Klein Schreiben aufweisen
        //
        protected internal class FamilyComparer : IComparer<String>
        {
            private OsMonitorParameterInformation.NamesTester _NamesTester = new OsMonitorParameterInformation.NamesTester();
            public FamilyComparer()
            {
            }

            /// <summary>
            /// Keys match on their first five characters, ignoring case, so AB123 and ab123xyz are
            /// one key. Text that is not a family name sorts before all valid names.
            /// </summary>
            public int Compare(String x, String y)
            {
                bool X1 = _NamesTester.IsFirmwareFamily(x);
                bool Y1 = _NamesTester.IsFirmwareFamily(y);

                if (!X1 && !Y1) return 0; // z.B ff.Compare("ABC", "XYZ");
                if (!X1) return -1;
                if (!Y1) return 1;
                if (x.Length > 5) x = x.Substring(0, 5);
                if (y.Length > 5) y = y.Substring(0, 5);
                return x.ToUpper().CompareTo(y.ToUpper());
            }
        }

        private SortedDictionary<String, OsMonitorParameterFamilyInformation> _Families = new SortedDictionary<String, OsMonitorParameterFamilyInformation>(new FamilyComparer());

        public virtual SortedDictionary<String, OsMonitorParameterFamilyInformation> Families
        {
            get
            {
                return _Families;
            }
        }

        public virtual bool Exist(String FamilyName)
        {
            if (String.IsNullOrEmpty(FamilyName)) return false;
            // Matching goes through FamilyComparer, so case and any characters after the fifth do
            // not matter.
            return _Families.ContainsKey(FamilyName);

        }

        //********************************************************************
        // Parent
        OsMonitorParameterInformation _Parent = null;
        public OsMonitorParameterInformation Parent
        {
            get
            {
                return _Parent;
            }
        }
        /// <summary>
        /// Parent must not be null. Its usage type and directory are read once here, and later
        /// changes on the parent are not seen.
        /// </summary>
        public void UpdateParent(OsMonitorParameterInformation Parent)
        {
            _Parent = Parent;
            _VerwendungsType = _Parent.VerwendungsType;
            _ParentDirectory = _Parent.DirectoryInfo;
        }

        //********************************************************************
        // Directory
        DirectoryInfo _ParentDirectory = null;
        public DirectoryInfo ParentDirectory
        {
            get
            {
                return _ParentDirectory;
            }
        }


        //********************************************************************
        // VerwendungsType
       private eVerwendungsType _VerwendungsType = eVerwendungsType.IsUnknown;
       public eVerwendungsType VerwendungsType
       {
           get { return _VerwendungsType; }
       }

       //********************************************************************
       // IsDifferent
       private bool _IsDifferent = false;
       public bool IsDifferent
       {
           get { return _IsDifferent; }
       }

       public void ResetDifference()
       {
           _IsDifferent = false;
           _NumberOfDifferent = 0;

           foreach (var item in _Families.Values)
           {
               item.ResetDifference();
           }
       }

       /// <summary>
       /// The count is rebuilt as the sum of each family's count after marking it; for example,
       /// families with 2 and 3 firmware entries give 5.
       /// </summary>
       public void SetAllToDifferent()
       {
           _IsDifferent = true;
           _NumberOfDifferent = 0;

           foreach (var item in _Families.Values)
           {
               item.SetAllToDifferent();
               _NumberOfDifferent += item.NumberOfDifferent;
           }
       }

       private int _NumberOfDifferent = 0;
       public int NumberOfDifferent
       {
           get
           {
               return _NumberOfDifferent;
           }
       }

       //********************************************************************
       // Tag
       private object _Tag = null;
       public object Tag
       {
           get { return _Tag; }
           set { _Tag = value; }
       }


       //********************************************************************
       // XmlHelper
        private XmlHelperClass _xmlHelper = null; 

        /// <summary>
        /// Parent must not be null. When called from the OsMonitorParameterInformation constructor,
        /// the copied values are still IsUnknown and null, and Load replaces them.
        /// </summary>
        public OsMonitorParameterFileListInformation(OsMonitorParameterInformation Parent)
        {
            _Parent = Parent;
            _VerwendungsType = _Parent.VerwendungsType;
            _ParentDirectory = _Parent.DirectoryInfo;
        }

        public void Clear()
        {
            _Families.Clear();
            _VerwendungsType = eVerwendungsType.IsUnknown;
            _IsDifferent = false;
        }

        /// <summary>
        /// The keys are copied first because entries are removed inside the loop. A family that is
        /// already empty is removed at once; otherwise its missing firmware files are pruned, and
        /// the family is removed if that leaves it empty.
        /// </summary>
        public void CheckingData()
        {
            int NumberElements = _Families.Keys.Count;
            String[] OperatorList = new String[NumberElements];
            _Families.Keys.CopyTo(OperatorList, 0);

            for (int i = 0; i < NumberElements ; i++)
            {
                String KeyOperator = OperatorList[i];
                OsMonitorParameterFamilyInformation Family = _Families[KeyOperator];
                if (Family.Firmwares.Count == 0)
                {
                    _Families.Remove(KeyOperator);
                    continue;
                }
                else
                {
                    Family.CheckingData();
                    if (Family.Firmwares.Count == 0)
                    {
                        _Families.Remove(KeyOperator);
                        continue;
                    }
                }
            }
        }

        /// <summary>
        /// Lesen und Laden der FileList in die Datenstruktur
        /// </summary>
        /// <param name="Root"></param>
        /// <param name="Verwendung"></param>
        /// <param name="Parent"></param>
        /// <returns></returns>
        public bool Load(XmlNode Root, eVerwendungsType Verwendung, OsMonitorParameterInformation Parent)
        {
            // Parent must not be null, and the shared helper must already be set or every family
            // load fails. Only child elements named Family, in any case, are read.
            if (Root == null) return false;
          
            _VerwendungsType = Verwendung;
            _Parent = Parent;
            _ParentDirectory = _Parent.DirectoryInfo;

            foreach (XmlNode item in Root.ChildNodes)
            {
                if (item.Name.ToUpperInvariant().Equals("FAMILY"))
                {
                    OsMonitorParameterFamilyInformation NewFamily = new OsMonitorParameterFamilyInformation();
                    
                    if (NewFamily.Load(item, this, ref _xmlHelper))
                    {
                        String Familyname = NewFamily.Name.ToUpper();
                        // A family named STANDARD, in any case, is skipped.
                        if (!Familyname.Equals("STANDARD"))
                        {
                            if (NewFamily.Firmwares.Count > 0)
                            {
                                // A second family with the same five-character prefix,
                                // for example "AB123" twice, is skipped.
                                if (!_Families.ContainsKey(Familyname)) _Families.Add(Familyname, NewFamily);
                            }
                        }
                    }
                }
            }
            return true;
        }

        public virtual XmlNode GetXml()
        {
            XmlNode FileList = _xmlHelper.ErzeugeXmlNode("FileList");
            if (FileList == null) return null;

            foreach (OsMonitorParameterFamilyInformation item in _Families.Values)
            {
                XmlNode FamilyX = item.GetXml();
                FileList.AppendChild(FamilyX);
            }

            return FileList;
        }

        /// <summary>
        /// A null Source or an empty own list marks the whole list as different with a count of 0.
        /// Otherwise each family absent from Source is marked entirely different, each present
        /// family is compared entry by entry, and each family's count is added. Example: one
        /// missing family with 2 entries plus one present family lacking 1 entry gives 3.
        /// </summary>
        public bool CheckDifference(OsMonitorParameterFileListInformation Source)
        {
            _NumberOfDifferent = 0;
            if (Source == null)
            {
                _IsDifferent = true;
                return _IsDifferent;
            }
            if (_Families.Count == 0)
            {
                _IsDifferent = true;
                return _IsDifferent;
            }

            foreach (OsMonitorParameterFamilyInformation item in _Families.Values)
            {
                String Name = item.Name.ToUpper();
                if (!Source.Exist(Name))
                {
                    item.SetAllToDifferent();
                    _IsDifferent = true;
                }
                else
                {
                    // The indexer succeeds because Exist has just matched the name through the
                    // same comparer.
                    OsMonitorParameterFamilyInformation SourceCompare = Source.Families[Name];
                    item.CheckDifference(SourceCompare);
                    if (item.IsDifferent)
                    {
                        _IsDifferent = true;
                    }

                }
                _NumberOfDifferent += item.NumberOfDifferent;
            }
            return _IsDifferent;
        }

        public void SetXmlHelperClass(ref XmlHelperClass xmlHelper)
        {
            _xmlHelper = xmlHelper;
        }
    }
}
