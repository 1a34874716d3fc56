/*
 * Holds the families of one parameter set, keyed so that names match by their first five
 * characters regardless of case, and carries the set's difference bookkeeping. Load fills the list
 * from a FileList XML node, and CheckingData prunes families left without firmware entries.
 * CheckDifference compares it with another list and sums the differing entries, and GetXml writes
 * it out through the XmlHelper. SetXmlHelperClass must be called before GetXml, because the helper
 * field starts as null.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;

namespace melleria.Update
{
    public class OsBaseParameterFileListInformation
    {
        /// <summary>
        /// Names that fail IsFirmwareFamily compare equal to each other and sort before valid ones.
        /// Valid names compare by their upper-cased first five characters, so "ab123x" and "AB123"
        /// are the same key.
        /// </summary>
        protected internal class FamilyComparer : IComparer<string>
        {
            private OsBaseParameterInformation.NamesTester _NamesTester = new OsBaseParameterInformation.NamesTester();

            public FamilyComparer()
            {
            }

            public int Compare(string x, string y)
            {
                bool okayX = _NamesTester.IsFirmwareFamily(x);
                bool okayY = _NamesTester.IsFirmwareFamily(y);

                if (!okayX && !okayY)
                    return 0;

                if (!okayX)
                    return -1;

                if (!okayY)
                    return 1;

                if (x.Length > 5)
                    x = x.Substring(0, 5);
                if (y.Length > 5)
                    y = y.Substring(0, 5);
                return x.ToUpper().CompareTo(y.ToUpper());
            }

        }

        /// <summary>
        /// Load stores keys upper-cased, but lookups succeed in any case through the comparer. Any
        /// two invalid names collide as one key.
        /// </summary>
        private SortedDictionary<string, OsBaseParameterFamilyInformation> _Families = new SortedDictionary<string, OsBaseParameterFamilyInformation>(new FamilyComparer());
        public virtual SortedDictionary<string, OsBaseParameterFamilyInformation> Families { get => _Families; }

        public virtual bool Exist(string FamilyName)
        {
            if (string.IsNullOrEmpty(FamilyName))
                return false;

            return _Families.ContainsKey(FamilyName);
        }

        private OsBaseParameterInformation _Parent = null;
        public OsBaseParameterInformation Parent { get => _Parent; }
        /// <summary>
        /// Parent must be non-null. Its VerwendungsType and DirectoryInfo are copied at this moment
        /// and do not follow later changes to the parent.
        /// </summary>
        public void UpdateParent(OsBaseParameterInformation Parent)
        {
            _Parent = Parent;
            _VerwendungsType = _Parent.VerwendungsType;
            _ParentDirectory = _Parent.DirectoryInfo;
        }


        private DirectoryInfo _ParentDirectory = null;
        public DirectoryInfo ParentDirectory { get => _ParentDirectory; }


        private eVerwendungsType _VerwendungsType = eVerwendungsType.IsUnknown;		// Ergibt sich aus dem Parent
        public eVerwendungsType VerwendungsType { get => _VerwendungsType; }

        private bool _IsDifferent = false;					                                // Wird von Standard Firmware abgeglichen und auf true gesetzt, wenn die Firmeware anders ist.
        public bool IsDifferent { get => _IsDifferent; }

        public void ResetDifference()
        {
            _IsDifferent = false;
            _NumberOfDifferent = 0;
            foreach (OsBaseParameterFamilyInformation fi in _Families.Values)
            {
                fi.ResetDifference();
            }
        }

        /// <summary>
        /// NumberOfDifferent becomes the sum of the families' counts after each family has marked
        /// all its entries.
        /// </summary>
        public void SetAllToDifferent()
        {
            _IsDifferent = true;
            _NumberOfDifferent = 0;
            foreach (OsBaseParameterFamilyInformation fi in _Families.Values)
            {
                fi.SetAllToDifferent();
                _NumberOfDifferent += fi.NumberOfDifferent;
            }
        }

        private int _NumberOfDifferent = 0;
        public int NumberOfDifferent { get => _NumberOfDifferent; }

        private object _Tag = null;
        public object Tag { get => _Tag; set => _Tag = value; }

        private XmlHelperClass _xmlHelper = null;


        /// <summary>
        /// Parent is dereferenced immediately, so a null Parent throws NullReferenceException.
        /// </summary>
        public OsBaseParameterFileListInformation(OsBaseParameterInformation Parent)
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
        /// Führt eine Prüfung der erkannten Dateien und kann Familien oder Firmwareeinträge löschen,
        /// wenn diese nicht dem Standard entsprechen. Wird unmittlbar, nachdem die Einträge in die 
        /// Strukturen eingelesen wurden, vorgenommen.
        /// 
        /// Überpfüft die Firmwarenamen auf Konformität
        /// </summary>
        public void CheckingData()
        {
            // Keys are copied to an array first, because removing entries from the
            // SortedDictionary while enumerating it would throw InvalidOperationException.
            int number = _Families.Keys.Count;
            string[] families = new string[number];
            _Families.Keys.CopyTo(families, 0);

            for (int i = 0; i < number; i++)
            {
                string key = families[i];
                OsBaseParameterFamilyInformation family = _Families[key];

                // einfach, wenn es keine Firmwareeinträge gübt dann ist etwas schief gegangen
                // und in der Liste sollte nichts sein was eben nicht zum Standard gehört
                if (family.Firmwares.Count == 0)
                {
                    _Families.Remove(key);
                    continue;
                }

                // The family check may drop nonconforming firmware entries; a family left empty by
                // it is removed as well.
                family.CheckingData();
                if (family.Firmwares.Count == 0)
                {
                    _Families.Remove(key);
                    continue;
                }

            }

            foreach (OsBaseParameterFamilyInformation fi in _Families.Values)
            {
                string test = fi.Name;
            }

        }


        /// <summary>
        /// Wert einer Bibliothek aus den XML Doument ein und erkennt korrekte Datenstrukturen
        /// </summary>
        /// <param name="Root">XML Einstieg</param>
        /// <param name="Verwendung">Wozu wird die Datenstruktur verwendet</param>
        public bool Load(XmlNode Root, eVerwendungsType Verwendung ,OsBaseParameterInformation Parent)
        {
            // Only a null Root gives false; a FileList without usable families still loads as
            // true. Families from an earlier Load are kept.
            if (Root == null)
                return false;


            _VerwendungsType = Verwendung;

            _Parent = Parent;
            _ParentDirectory = _Parent.DirectoryInfo;

            foreach (XmlNode xn in Root.ChildNodes)
            {
                // FAMILY elements are matched case-insensitively; all other child nodes are
                // ignored.
                if (xn.Name.ToUpperInvariant().Equals("FAMILY"))
                {
                    OsBaseParameterFamilyInformation fi = new OsBaseParameterFamilyInformation();
                    if (fi.Load(xn, this , ref _xmlHelper))
                    {
                        string key = fi.Name.ToUpper();
                        // A family named STANDARD is never stored, and neither is one without
                        // firmware entries.
                        if (!key.Equals("STANDARD"))
                        {
                            if (fi.Firmwares.Count > 0)		// nur dann kommt eine Mindestinformationen zusammen
                            {
                                // A second family with the same five-character prefix within one
                                // file is skipped.
                                if (!_Families.ContainsKey(key)) _Families.Add(key, fi);
                            }
                        }
                    }
                }
                else
                    continue;

            }


            return true;
        }

        /// <summary>
        /// Families are written in comparer order; a null _xmlHelper here throws
        /// NullReferenceException.
        /// </summary>
        public virtual XmlNode GetXml()
        {
            XmlNode FileList = _xmlHelper.ErzeugeXmlNode("FileList");
            if (FileList == null)
                return null;

            foreach (OsBaseParameterFamilyInformation fi in _Families.Values)
            {
                XmlNode Fa = fi.GetXml();
                FileList.AppendChild(Fa);
            }


            return FileList;
        }

        /// <summary>
        /// Compares this list's families against the argument. Each family missing there has all
        /// its entries marked different, and each family present is compared entry by entry.
        /// _IsDifferent is only raised here, so callers reset it first, as
        /// OsBaseParameterInformation.CheckDifference does. Example: two families with 2 and 1
        /// differing entries give NumberOfDifferent 3.
        /// </summary>
        public bool CheckDifference(OsBaseParameterFileListInformation Source)
        {
            _NumberOfDifferent = 0;
            if (Source == null)
            {
                _IsDifferent = true;
                return _IsDifferent;
            }

            // An empty list counts as different, with a count of zero.
            if(_Families.Count==0)
            {
                _IsDifferent = true;
                return _IsDifferent;
            }

            foreach (OsBaseParameterFamilyInformation SourceFamilyInfo in _Families.Values)
            {
                string FamilyName = SourceFamilyInfo.Name.ToUpper();
                if (!Source.Exist(FamilyName))
                {
                    SourceFamilyInfo.SetAllToDifferent();
                    _IsDifferent = true;
                }
                else
                {
                    OsBaseParameterFamilyInformation TargetFamilyInfo = Source.Families[FamilyName];
                    SourceFamilyInfo.CheckDifference(TargetFamilyInfo);
                    if (SourceFamilyInfo.IsDifferent)
                    {
                        _IsDifferent = true;
                    }
                }
                _NumberOfDifferent += SourceFamilyInfo.NumberOfDifferent;
            }
            return _IsDifferent;
        }



        public void SetXmlHelperClass(ref XmlHelperClass xmlHelper)
        {
            _xmlHelper = xmlHelper;
        }
    }
}
