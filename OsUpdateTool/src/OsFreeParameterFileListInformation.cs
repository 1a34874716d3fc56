/*
 * Holds the families of one parameter index, keyed by upper-cased family name in a
 * SortedDictionary ordered by FamilyComparer. Load fills it from the Family children of a FileList
 * XML node, skipping families named STANDARD, families without firmware and repeated keys, and
 * GetXml writes the families back through the shared XmlHelperClass. CheckDifference compares this
 * list with another family by family, setting IsDifferent and summing each family's count into
 * NumberOfDifferent, while ResetDifference and SetAllToDifferent clear or force these flags down
 * through every family. CheckingData removes families that have, or end up with, no firmware.
 */
namespace melleria.Update
{
    using System;
    using System.IO;
    using System.Xml;
    using System.Collections.Generic;

    public class OsFreeParameterFileListInformation
    {
        public virtual SortedDictionary<string, OsFreeparameterFamilyInformation> Families
        {
            get { return _Families; }
        }
        /// <summary>
        /// Because lookup uses FamilyComparer, "ab123x" finds a key "AB123", and any two names that
        /// are not family-shaped compare equal, so such a name matches any stored key of that kind.
        /// </summary>
        public virtual bool Exist(string FamilyName)
        {
            if (string.IsNullOrEmpty(FamilyName))
            {
                return false;
            }
            return _Families.ContainsKey(FamilyName);
        }
        public OsFreeParameterInformation Parent
        {
            get { return _Parent; }
        }
        /// <summary>
        /// Rebinds the list to another parent and copies its usage type and directory; Parent must
        /// not be null.
        /// </summary>
        public void UpdateParent(OsFreeParameterInformation Parent)
        {
            _Parent = Parent;
            _VerwendungsType = _Parent.VerwendungsType;
            _ParentDirectory = _Parent.DirectoryInfo;
        }
        public DirectoryInfo ParentDirectory
        {
            get { return _ParentDirectory; }
        }
        public eVerwendungsType VerwendungsType
        {
            get { return _VerwendungsType; }
        }
        public bool IsDifferent
        {
            get { return _IsDifferent; }
        }
        public void ResetDifference()
        {
            _IsDifferent = false;
            _NumberOfDifferent = 0;
            foreach (OsFreeparameterFamilyInformation AktFamily in _Families.Values)
            {
                AktFamily.ResetDifference();
            }
        }
        /// <summary>
        /// The count is rebuilt as the sum of the families' counts after each one has been forced
        /// to different.
        /// </summary>
        public void SetAllToDifferent()
        {
            _IsDifferent = true;
            _NumberOfDifferent = 0;
            foreach (OsFreeparameterFamilyInformation AktFamily in _Families.Values)
            {
                AktFamily.SetAllToDifferent();
                _NumberOfDifferent += AktFamily.NumberOfDifferent;
            }
        }
        public int NumberOfDifferent
        {
            get { return _NumberOfDifferent; }
        }
        public object Tag
        {
            get { return _Tag; }
            set { _Tag = value; }
        }
        /// <summary>
        /// With this comparer, keys whose first five characters agree ignoring case count as the
        /// same key, so a second such key cannot be added.
        /// </summary>
        private SortedDictionary<string, OsFreeparameterFamilyInformation> _Families = new
            SortedDictionary<string, OsFreeparameterFamilyInformation>(new OsFreeParameterFileListInformation.FamilyComparer());
        private OsFreeParameterInformation _Parent = null;
        private DirectoryInfo _ParentDirectory = null;
        private eVerwendungsType _VerwendungsType = eVerwendungsType.IsUnknown;
        private bool _IsDifferent = false;
        private int _NumberOfDifferent = 0;
        private object _Tag = null;     
        /// <summary>
        /// Set through SetXmlHelperClass; GetXml dereferences it, and Load passes it by ref to each
        /// family it creates.
        /// </summary>
        private XmlHelperClass _xmlHelper = null;
        /// <summary>
        /// Reads the parent's properties at once, so Parent must not be null.
        /// </summary>
        public OsFreeParameterFileListInformation(OsFreeParameterInformation Parent)
        {
            _Parent = Parent;
            _VerwendungsType = _Parent.VerwendungsType;
            _ParentDirectory = _Parent.DirectoryInfo;
        }
        /// <summary>
        /// Clear leaves the parent, directory and NumberOfDifferent unchanged.
        /// </summary>
        public void Clear()
        {
            _Families.Clear();
            _VerwendungsType = eVerwendungsType.IsUnknown;
            _IsDifferent = false;
        }
        public void CheckingData()
        {
            // Keys are copied to an array first because removing from a SortedDictionary while
            // enumerating it throws InvalidOperationException.
            int anzahlFamilies = _Families.Keys.Count;
            string[] KeyArray = new string[anzahlFamilies];
            _Families.Keys.CopyTo(KeyArray, 0);
            for (int n = 0; n < anzahlFamilies; n++)
            {
                string key = KeyArray[n];
                OsFreeparameterFamilyInformation FamilyInfo = _Families[key];
                if (FamilyInfo.Firmwares.Count == 0)
                {
                    _Families.Remove(key);
                    continue;
                }
                // The family's own check may remove firmwares, so the count is tested again
                // afterwards.
                FamilyInfo.CheckingData();
                if (FamilyInfo.Firmwares.Count == 0)
                {
                    _Families.Remove(key);
                }
            }
            foreach (OsFreeparameterFamilyInformation AktInfo in _Families.Values)
            {
                string name = AktInfo.Name;
            }
        }
        /// <summary>
        /// Adds to the families already present instead of replacing them; returns false only for a
        /// null node, otherwise true even if no family was accepted.
        /// </summary>
        public bool Load(XmlNode Root, eVerwendungsType Verwendung, OsFreeParameterInformation Parent)
        {
            if (Root == null)
            {
                return false;
            }
            _VerwendungsType = Verwendung;
            _Parent = Parent;
            _ParentDirectory = _Parent.DirectoryInfo;
            foreach (XmlNode AktNode in Root.ChildNodes )
            {
                // Node names are matched case-insensitively, so "family" and "FAMILY" both count.
                if (AktNode.Name.ToUpperInvariant().Equals("FAMILY"))
                {
                    OsFreeparameterFamilyInformation AktFamilyInfo = new OsFreeparameterFamilyInformation();
                    if (AktFamilyInfo.Load(AktNode, this, ref _xmlHelper))
                    {
                        string name = AktFamilyInfo.Name.ToUpper();
                        if (!name.Equals("STANDARD"))
                        {
                            if (AktFamilyInfo.Firmwares.Count > 0)
                            {
                                // When two families map to the same key, the first one read is
                                // kept.
                                if (!_Families.ContainsKey(name)) _Families.Add(name, AktFamilyInfo);
                            }
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Families are emitted in comparer order; _xmlHelper must have been set beforehand.
        /// </summary>
        public virtual XmlNode GetXml()
        {
            XmlNode RootNode = _xmlHelper.ErzeugeXmlNode("FileList");
            if (RootNode == null)
            {
                return null;
            }
            foreach (OsFreeparameterFamilyInformation AktFamily in _Families.Values )
            {
                XmlNode AktNode = AktFamily.GetXml();
                RootNode.AppendChild(AktNode);
            }
            return RootNode;
        }
        /// <summary>
        /// Only ever sets _IsDifferent to true, so a caller has to reset the flags first, as
        /// OsFreeParameterInformation.CheckDifference does. A null source or an empty list counts
        /// as different with a count of 0; otherwise, for example, a family with 2 changed
        /// firmwares plus a family of 3 firmwares missing from the source gives 2 + 3 = 5.
        /// </summary>
        public bool CheckDifference(OsFreeParameterFileListInformation Source)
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
            foreach (OsFreeparameterFamilyInformation AktFamily in _Families.Values)
            {
                string name = AktFamily.Name.ToUpper();
                // A family the source lacks has every firmware flagged different.
                if (!Source.Exist(name))
                {
                    AktFamily.SetAllToDifferent();
                    _IsDifferent = true;
                }
                else
                {
                    OsFreeparameterFamilyInformation SourceFamily = Source.Families[name];
                    AktFamily.CheckDifference(SourceFamily);
                    if (AktFamily.IsDifferent)
                    {
                        _IsDifferent = true;
                    }
                }
                _NumberOfDifferent += AktFamily.NumberOfDifferent;
            }
            return _IsDifferent;
        }
        public void SetXmlHelperClass(ref XmlHelperClass xmlHelper)
        {
            _xmlHelper = xmlHelper;
        }
        protected internal class FamilyComparer : IComparer<string>
        {
            private OsFreeParameterInformation.NamesTester _NamesTester = new OsFreeParameterInformation.NamesTester();
            public FamilyComparer()
            {
            }

            /// <summary>
            /// Family-shaped names (two letters then three digits) are ordered by their first five
            /// characters ignoring case, so "AB123x" and "ab123" compare equal; names of any other
            /// shape sort before all family names and equal to one another.
            /// </summary>
            public int Compare(string x, string y)
            {
                //If the strings are equal, 
                // the Compare method returns 0. 
                //If X is lexically less than Y, 
                // if returns a number less than 0. 
                //If X is lexically greater than Y, 
                // it returns a number greater than 0.
                bool FirstIsFamily = _NamesTester.IsFirmwareFamily(x);
                bool SecondIsFamily = _NamesTester.IsFirmwareFamily(y);
                if (!FirstIsFamily && !SecondIsFamily)
                {
                    return 0;
                }
                if (!FirstIsFamily)
                {
                    return -1;
                }
                if (!SecondIsFamily)
                {
                    return 1;
                }
                if (x.Length > 5)
                {
                    x = x.Substring(0, 5);
                }
                if (y.Length > 5)
                {
                    y = y.Substring(0, 5);
                }
                return x.ToUpper().CompareTo(y.ToUpper());
            }
        }
    }
}
