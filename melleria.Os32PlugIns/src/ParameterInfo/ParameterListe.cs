/*
 * Represents a unit's parameter list as menus of parameters and drives its transfer through the
 * file wrapper. Init reads the parameter text and the per-parameter arrays into a
 * ParameterListInitData, which parses them into the menus. Init then pushes the wrapper and the
 * safety flag down to the new menus and builds a code-to-menu lookup. Read, write, transmit,
 * activate and EEPROM requests are delegated to the Menues collection, some with polling loops. A
 * separate code-keyed list, filled through UpdateCorListe, is used to check and take parfile
 * values and to copy values from another list. Binding and safety state are also forwarded to the
 * menus.
 */
using melleria.Os32PlugIns.Wrapper;
using melleria.protocol.Lecom;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;

namespace melleria.Os32PlugIns.ParameterInfo
{
    public class ParameterListe : ICloneable, IBinding<IParameterBinderTargets>
    {
        private string mName;

        public string Name
        {
            get { return mName; }
            set { mName = value; }
        }

        private Os32ParameterPlugIn mParent;

        public Os32ParameterPlugIn Parent
        {
            get { return mParent; }
        }

        private Os32FileWrapper mFileWrapper;

        public Os32FileWrapper FileWrapper
        {
            get { return mFileWrapper; }
        }

        /// <summary>
        /// Forwards the wrapper to the init data, which passes it to the menus that exist now; Init
        /// repeats this push after it rebuilds the menus.
        /// </summary>
        public void SetFileWrapper(ref Os32FileWrapper Source)
        {
            mFileWrapper = Source;
            mParameterListInitData.SetFileWrapper(ref Source);
        }

        private Menues mMenues;

        public Menues Menues
        {
            get { return mMenues; }
        }

        /// <summary>
        /// Returns false for an empty list without asking the menus.
        /// </summary>
        public bool Exist(string Menuname)
        {
            bool ret = false;

            if (mMenues.Count > 0)
                ret = mMenues.Exist(Menuname);

            return ret;
        }

        public bool Exist(string Menuname, string Parametername)
        {
            return mMenues.Exist(Menuname, Parametername); 
        }

        public bool IsEmpty
        {
            get 
            {
                return (mMenues.Count==0);
            }
        }

        private ParameterListInitData mParameterListInitData;

        /// <summary>
        /// This form leaves Parent null, but the EEPROM polling methods read Parent.Interface, so
        /// they need a list built with a parent.
        /// </summary>
        public ParameterListe()
        {
            InitData(this.GetType().Name, null);
        }

        public ParameterListe(string Name, Os32ParameterPlugIn Parent)
        {
            InitData(Name, Parent);
        }

        private void InitData(string Name, Os32ParameterPlugIn Parent)
        {
            mName = Name;
            mParent = Parent;
            mFileWrapper = null;
            mMenues = new Menues("Menues", this);
            mParameterListInitData = new ParameterListInitData(this);
        }

        /// <summary>
        /// Does not empty the code list used for parfile values and data updates; ClearCorListe
        /// does that.
        /// </summary>
        public void Clear()
        {
            mMenues.Clear();
            mParameterListInitData.Clear();
            _KorrespondentListe.Clear();
        }

        /// <summary>
        /// Lecom codes of the entries that Init reads: the parameter text and one code for each
        /// per-parameter array.
        /// </summary>
        private LecomStandard.Code mCodeText = new LecomStandard.Code("9a");
        private LecomStandard.Code mCodeMaxValues = new LecomStandard.Code("9=");
        private LecomStandard.Code mCodeMinValues = new LecomStandard.Code("9<");
        private LecomStandard.Code mCodeValues = new LecomStandard.Code("9i");
        private LecomStandard.Code mCodeDefaultValues = new LecomStandard.Code("9j");
        private LecomStandard.Code mCodeZeichen = new LecomStandard.Code("9:");
        private LecomStandard.Code mCodeStellen = new LecomStandard.Code("9;");

        /// <summary>
        /// Maps a parameter's CodeValue to the Key of the first menu that contains it.
        /// </summary>
        private Dictionary<string, int> _KorrespondentListe = new Dictionary<string, int>();

        /// <summary>
        /// SetFileWrapper must have been called first, since every read goes through mFileWrapper.
        /// The text, maximum, minimum, Stellen and Zeichen reads are required: a negative result
        /// returns false, leaving the menus cleared and the init data partly filled. The default
        /// and value arrays are optional and are only taken on a positive result, so a result of 0
        /// also leaves them null.
        /// </summary>
        public bool Init()
        {
            Clear();

            Os32FileWrapper.sResultString rsText = new Os32FileWrapper.sResultString();
            rsText = mFileWrapper.ReadString(mCodeText, 10240);

            if (rsText.Result < 0)
            {
                return false;
            }
            else
            {
                mParameterListInitData.ParameterTexte = rsText.Value;

                Os32FileWrapper.sResultIntArray rsMaxValues = new Os32FileWrapper.sResultIntArray();
                rsMaxValues = mFileWrapper.ReadIntArray(mCodeMaxValues, 10240);
                if (rsMaxValues.Result < 0)
                {
                    return false;
                }
                else
                {
                    mParameterListInitData.MaxValues = rsMaxValues.Value;

                    Os32FileWrapper.sResultIntArray rsMinValues = new Os32FileWrapper.sResultIntArray();
                    rsMinValues = mFileWrapper.ReadIntArray(mCodeMinValues, 10240);
                    if (rsMinValues.Result < 0)
                    {
                        return false;
                    }
                    else
                    {
                        mParameterListInitData.MinValues = rsMinValues.Value;

                        Os32FileWrapper.sResultIntArray rsDefaultValues = new Os32FileWrapper.sResultIntArray();
                        rsDefaultValues = mFileWrapper.ReadIntArray(mCodeDefaultValues, 10240);
                        if (rsDefaultValues.Result > 0)
                        {
                            mParameterListInitData.DefaultValues = rsDefaultValues.Value;
                        }

                        // Current values are read only when the unit family uses the fast
                        // initialisation type; otherwise Init_Values does not set initial values.
                        if (mFileWrapper.UnitFamily.InitialisationType == Os32PlugIns.UnitInfo.eInitialisationType.cFast)
                        {
                            Os32FileWrapper.sResultIntArray rsValues = new Os32FileWrapper.sResultIntArray();
                            rsValues = mFileWrapper.ReadIntArray(mCodeValues, 10240);
                            if (rsValues.Result > 0)
                            {
                                mParameterListInitData.Values = rsValues.Value;
                            }
                        }

                        Os32FileWrapper.sResultByteArray rsStellen = new Os32FileWrapper.sResultByteArray();
                        rsStellen = mFileWrapper.ReadByteArray(mCodeStellen, 10240);
                        if (rsStellen.Result < 0)
                        {
                            return false;
                        }
                        else
                        {
                            mParameterListInitData.Stellen = rsStellen.Value;

                            Os32FileWrapper.sResultByteArray rsZeichen = new Os32FileWrapper.sResultByteArray();
                            rsZeichen = mFileWrapper.ReadByteArray(mCodeZeichen, 10240);
                            if (rsZeichen.Result < 0)
                            {
                                return false;
                            }
                            else
                            {
                                mParameterListInitData.Zeichen = rsZeichen.Value;

                                // Parsing creates the menus only now, so the wrapper and the
                                // safety flag are pushed to them afterwards; earlier
                                // SetFileWrapper calls could not reach these menus.
                                mParameterListInitData.GenerateList();

                                foreach (Menu PList in mMenues.Children.Values)
                                {
                                    PList.Parameters.SetFileWrapper(ref mFileWrapper);
                                }

                                mMenues.UpdateIsSafety(_IsSafety);
                            }
                        }
                    }
                }
            }

            // Built only after a complete read; every failed read returns before this point and
            // leaves the lookup empty from Clear.
            InitKorrespondentListe();

            return true;
        }

        /// <summary>
        /// Same read sequence and rules as Init(), but each step is reported through GuiUpdate as
        /// Text followed by the step name; a null GuiUpdate just skips the reports.
        /// </summary>
        public bool Init(string Text, Action<string> GuiUpdate)
        {
            Clear();

            Os32FileWrapper.sResultString rsText = new Os32FileWrapper.sResultString();
            if (GuiUpdate != null)
                GuiUpdate(Text + " - Read parameter text");
            rsText = mFileWrapper.ReadString(mCodeText, 10240);

            if (rsText.Result < 0)
            {
                return false;
            }
            else
            {
                mParameterListInitData.ParameterTexte = rsText.Value;

                Os32FileWrapper.sResultIntArray rsMaxValues = new Os32FileWrapper.sResultIntArray();
                if (GuiUpdate != null)
                    GuiUpdate(Text + " - Read maximum");
                rsMaxValues = mFileWrapper.ReadIntArray(mCodeMaxValues, 10240);
                if (rsMaxValues.Result < 0)
                {
                    return false;
                }
                else
                {
                    mParameterListInitData.MaxValues = rsMaxValues.Value;

                    Os32FileWrapper.sResultIntArray rsMinValues = new Os32FileWrapper.sResultIntArray();
                    if (GuiUpdate != null)
                        GuiUpdate(Text + " - Read minimum");
                    rsMinValues = mFileWrapper.ReadIntArray(mCodeMinValues, 10240);
                    if (rsMinValues.Result < 0)
                    {
                        return false;
                    }
                    else
                    {
                        mParameterListInitData.MinValues = rsMinValues.Value;

                        Os32FileWrapper.sResultIntArray rsDefaultValues = new Os32FileWrapper.sResultIntArray();
                        if (GuiUpdate != null)
                            GuiUpdate(Text + " - Read default values");
                        rsDefaultValues = mFileWrapper.ReadIntArray(mCodeDefaultValues, 10240);
                        if (rsDefaultValues.Result > 0)
                        {
                            mParameterListInitData.DefaultValues = rsDefaultValues.Value;
                        }

                        if (mFileWrapper.UnitFamily.InitialisationType == Os32PlugIns.UnitInfo.eInitialisationType.cFast)
                        {
                            Os32FileWrapper.sResultIntArray rsValues = new Os32FileWrapper.sResultIntArray();
                            if (GuiUpdate != null)
                                GuiUpdate(Text + " - Read parameter values");
                            rsValues = mFileWrapper.ReadIntArray(mCodeValues, 10240);
                            if (rsValues.Result > 0)
                            {
                                mParameterListInitData.Values = rsValues.Value;
                            }
                        }

                        Os32FileWrapper.sResultByteArray rsStellen = new Os32FileWrapper.sResultByteArray();
                        if (GuiUpdate != null)
                            GuiUpdate(Text + " - Read number of digits");
                        rsStellen = mFileWrapper.ReadByteArray(mCodeStellen, 10240);
                        if (rsStellen.Result < 0)
                        {
                            return false;
                        }
                        else
                        {
                            mParameterListInitData.Stellen = rsStellen.Value;

                            Os32FileWrapper.sResultByteArray rsZeichen = new Os32FileWrapper.sResultByteArray();
                            if (GuiUpdate != null)
                                GuiUpdate(Text + " - Read decimal place");
                            rsZeichen = mFileWrapper.ReadByteArray(mCodeZeichen, 10240);
                            if (rsZeichen.Result < 0)
                            {
                                return false;
                            }
                            else
                            {
                                mParameterListInitData.Zeichen = rsZeichen.Value;

                                mParameterListInitData.GenerateList();

                                foreach (Menu PList in mMenues.Children.Values)
                                {
                                    PList.Parameters.SetFileWrapper(ref mFileWrapper);
                                }

                                mMenues.UpdateIsSafety(_IsSafety);
                            }
                        }
                    }
                }
            }

            InitKorrespondentListe();

            return true;
        }

        /// <summary>
        /// Asks each menu in enumeration order and returns the first match, or null if no menu
        /// knows the code.
        /// </summary>
        public Parameter Find(string Code)
        {
            Parameter ret = null;

            foreach (Menu M in Menues.Children.Values)
            {
                ret = M.Find(Code);
                if (ret != null)
                    break;
            }

            return ret;
        }

        /// <summary>
        /// When a code occurs in several menus, only the first menu's key is kept; later duplicates
        /// are skipped instead of throwing.
        /// </summary>
        private void InitKorrespondentListe()
        {
            _KorrespondentListe.Clear();

            foreach (Menu M in mMenues.Children.Values)
            {
                foreach (Parameter p in M.Parameters.Children.Values)
                {
                    if (!_KorrespondentListe.ContainsKey(p.CodeValue))
                        _KorrespondentListe.Add(p.CodeValue, M.Key);
                }
            }
        }

        /// <summary>
        /// Returns -1 when the lookup is empty or the code is unknown.
        /// </summary>
        private int GetKorrespondentListeIndex(string Code)
        {
            int ret = -1;

            if (_KorrespondentListe.Count > 0)
            {
                if (_KorrespondentListe.ContainsKey(Code))
                    ret = _KorrespondentListe[Code];
            }

            return ret;
        }

        public int ReadAll()
        {
            int ret = 0;

            ret = mMenues.Read();

            return ret;
        }

        public int ReadAll(string Text, Action<string> GuiUpdate)
        {
            return mMenues.Read(Text, GuiUpdate);
        }

        /// <summary>
        /// EnforceRead is passed to the menus unchanged.
        /// </summary>
        public int ReadAll(string Text, Action<string> GuiUpdate, bool EnforceRead)
        {
            return mMenues.Read(Text, GuiUpdate, EnforceRead);
        }

        public int WriteAll()
        {
            int ret = 0;

            ret = mMenues.Write();

            return ret;
        }

        public int WriteAndActivate()
        {
            int ret = 0;

            ret = mMenues.WriteAndActivate();

            return ret;
        }

        public int TransmitAll()
        {
            int ret = 0;

            ret = mMenues.TransmitAll();

            return ret;
        }

        public int TransmitChanged()
        {
            int ret = 0;

            ret = mMenues.TransmitChanged();

            return ret;
        }

        public int WriteAndSave()
        {
            int ret = 0;

            ret = mMenues.WriteAndSave();

            return ret;
        }

        public int ActivateData()
        {
            int ret = 0;
            ret = mMenues.ActivateData();

            return ret;
        }

        /// <summary>
        /// Requests activation, then polls every 10 ms for as long as the status is 1, with no time
        /// limit. A final status of 0 is returned as 1, and any other status is returned unchanged;
        /// for example, polls of 1, 1, 0 give 1, while a poll of -2 gives -2. The request's own
        /// result is overwritten by the first poll.
        /// </summary>
        public int ActivateDataWithPolling()
        {
            int ret = 0;

            ret = mMenues.ActivateData();
            while ((ret = mMenues.ReadActivateData()) == 1)
            {
                Thread.Sleep(10);
            }

            if (ret == 0)
                ret = 1;

            return ret;
        }

        public int StoreEeprom()
        {
            int ret = 0;

            ret = mMenues.StoreEeprom();

            return ret;
        }

        /// <summary>
        /// Waits a fixed 500 ms after the request instead of polling, and returns the request's
        /// result.
        /// </summary>
        public int StoreEepromWithTimeOut()
        {
            int ret = 0;

            ret = mMenues.StoreEeprom();
            Thread.Sleep(500);

            return ret;
        }

        /// <summary>
        /// Uses the same polling and 0-to-1 mapping as ActivateDataWithPolling, applied to EEPROM
        /// storage. Parent must be set and its Interface must be an Os32ParameterInterface, or the
        /// cast throws.
        /// </summary>
        public int StoreEepromWithPolling()
        {
            int ret = 0;

            ret = mMenues.StoreEeprom();

            Os32ParameterInterface Os32Interface = (Os32ParameterInterface)mParent.Interface;

            // While the unit reports busy (1), the interface is told false on each poll; once
            // polling stops it is told true.
            while ((ret = mMenues.ReadStoreEeprom()) == 1)
            {
                Os32Interface.UpdateStoreEEProm(false);
                Thread.Sleep(10);
            }

            Os32Interface.UpdateStoreEEProm(true);

            if (ret == 0)
                ret = 1;

            return ret;
        }

        /// <summary>
        /// GuiUpdate must not be null, because it is called directly here.
        /// </summary>
        public int StoreEepromWithPolling(string Text, Action<string> GuiUpdate)
        {
            GuiUpdate(Text + " - Store EEProm ..");

            int ret = 0;

            ret = mMenues.StoreEeprom();

            Os32ParameterInterface Os32Interface = (Os32ParameterInterface)mParent.Interface;

            while ((ret = mMenues.ReadStoreEeprom()) == 1)
            {
                Os32Interface.UpdateStoreEEProm(false);

                Thread.Sleep(10);
            }

            // The polling status is discarded; the method returns the result of reading the data
            // back from the menus.
            ret = mMenues.ReadBack(Text, GuiUpdate);

            Os32Interface.UpdateStoreEEProm(true);

            return ret;
        }

        /// <summary>
        /// Lookup of parameters by code value, used for parfile values and for copying data from
        /// another list; Add never replaces an entry.
        /// </summary>
        internal class CorParaListe
        {
            private Dictionary<string, Parameter> _Parameters;

            /// <summary>
            /// Unknown keys read as null, and setting an unknown key is ignored, so the indexer
            /// never adds entries.
            /// </summary>
            public Parameter this[string Key]
            {
                get
                {
                    if (_Parameters.ContainsKey(Key))
                        return _Parameters[Key];

                    return null;
                }
                set
                {
                    if (_Parameters.ContainsKey(Key))
                        _Parameters[Key] = value;
                }
            }

            public CorParaListe()
            {
                InitData();
            }

            private void InitData()
            {
                _Parameters = new Dictionary<string, Parameter>();
            }

            public bool Exist(string Key)
            {
                return _Parameters.ContainsKey(Key);
            }

            /// <summary>
            /// For a code that is already present, returns false and keeps the existing entry.
            /// </summary>
            public bool Add(string Code, ref Parameter Data)
            {
                if (_Parameters.ContainsKey(Code))
                    return false;

                _Parameters.Add(Code, Data);
                return true;
            }

            public void Clear()
            {
                _Parameters.Clear();
            }
        }

        private CorParaListe _PListe = new CorParaListe();

        /// <summary>
        /// Returns false for a null or empty code or value, for a code not registered through
        /// UpdateCorListe, or when the parameter rejects the value. It only checks;
        /// LoadParfileValues also takes the value.
        /// </summary>
        public bool CheckParfileValues(string Code, string Value)
        {
            bool ret = false;

            if (Code != null && Value != null)
            {
                if (Code != string.Empty && Value != string.Empty)
                {
                    if (_PListe.Exist(Code))
                    {
                        Parameter Para = _PListe[Code];
                        if (Para.CheckValue(Value))
                            ret = true;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Same guards as CheckParfileValues, but the parameter also takes the value when it
        /// accepts it.
        /// </summary>
        public bool LoadParfileValues(string Code, string Value)
        {
            bool ret = false;

            if (Code != null && Value != null)
            {
                if (Code != string.Empty && Value != string.Empty)
                {
                    if (_PListe.Exist(Code))
                    {
                        Parameter Para = _PListe[Code];
                        if (Para.CheckAndTakeParfileValue(Value))
                            ret = true;
                    }
                }
            }

            return ret;
        }

        public void ClearCorListe()
        {
            _PListe.Clear();
        }

        /// <summary>
        /// Registers the parameter under Data.Code.Value. Returns false for null or for a code
        /// already present, in which case the first registration stays.
        /// </summary>
        public bool UpdateCorListe(ref Parameter Data)
        {
            bool ret = false;

            if (Data != null)
            {
                if (_PListe.Exist(Data.Code.Value) == false)
                {
                    _PListe.Add(Data.Code.Value, ref Data);
                    ret = true;
                }
            }

            return ret;
        }

        /// <summary>
        /// Each menu copies its blocking from the first source menu with the same name, and menus
        /// with no match keep their state. Values are taken only for source parameters whose code
        /// is registered in the code list, whatever menu they sit in.
        /// </summary>
        public void Os32DataUpdate(ParameterListeBase SourceListe)
        {
            if (SourceListe != null)
            {
                foreach (Menu M in Menues.Children.Values)
                {
                    foreach (Menubase MB in SourceListe.Menues.Children.Values)
                    {
                        if (M.Name.Equals(MB.Name))
                        {
                            M.IsBlocked = MB.IsBlocked;
                            break;
                        }
                    }
                }

                foreach (Menubase MB in SourceListe.Menues.Children.Values)
                {
                    foreach (ParameterBase PB in MB.Parameters.Children.Values)
                    {
                        string key = PB.Code.Value;

                        if (_PListe.Exist(key))
                        {
                            _PListe[key].TakeValue(PB);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// An empty delimiter falls back to ";". The header's last column ends in a line break
        /// instead of a delimiter, and one more line break follows the menu rows.
        /// </summary>
        public string GetCvsFormat(string Delimeter)
        {
            string ret = string.Empty;
            string D = ";";

            if (Delimeter.Length > 0)
                D = Delimeter;

            ret += "ParameterList\n";
            ret += "MenuName" + D;
            ret += "Name" + D;
            ret += "Code" + D;
            ret += "Value" + D;
            ret += "Minimum" + D;
            ret += "Maximum" + D;
            ret += "Stellen" + D;
            ret += "Zeichen\n";

            ret += mMenues.GetCvsFormat(D);
            ret += "\n";

            return ret;
        }

        /// <summary>
        /// Returns a ParameterListeBase, not a ParameterListe. Only the menus are copied, each
        /// cloned and keyed by its position 0, 1, 2, …; the wrapper, init data, code lists, binding
        /// and safety state are not carried over.
        /// </summary>
        public object Clone()
        {
            ParameterListeBase ret = new ParameterListeBase();

            foreach (Menu M in mMenues.Children.Values)
            {
                Menubase clone = (Menubase)M.Clone();
                ret.Menues.Add(ret.Menues.Count, clone);
            }

            return ret;
        }

        /// <summary>
        /// Starts in the programming state and stays there while the list is not a safety list.
        /// </summary>
        private eSafetyUnitStates _SafetyUnitStates = eSafetyUnitStates.StateProgramming;

        public eSafetyUnitStates SafetyUnitStates
        {
            get { return _SafetyUnitStates; }
        }

        /// <summary>
        /// For a list that is not a safety list, the message's state is ignored, but the menus
        /// receive the message in either case.
        /// </summary>
        public void UpdateUnitSafetyInformation(SafetyUnitInformationMessage Msg)
        {
            if (_IsSafety)
                _SafetyUnitStates = Msg.State;
            else
                _SafetyUnitStates = eSafetyUnitStates.StateProgramming;

            mMenues.UpdateUnitSafetyInformation(Msg);
        }

        private bool _IsSafety = false;

        public bool IsSafety
        {
            get { return _IsSafety; }
        }

        /// <summary>
        /// Init applies this flag again after it rebuilds the menus, so it survives a reload.
        /// </summary>
        public void UpdateIsSafety(bool IsSafety)
        {
            _IsSafety = IsSafety;
            mMenues.UpdateIsSafety(_IsSafety);
        }

        #region IBinding

        private bool _IsBinded = false;

        /// <summary>
        /// Resets IsBinded to false whatever state the menus report.
        /// </summary>
        public void Unbind()
        {
            mMenues.Unbind();
            _IsBinded = false;
        }

        /// <summary>
        /// Each binder target in Targets.ValueBinders is passed to the menus, and the result is the
        /// menus' IsBinded after all of them. Null targets return false and leave IsBinded
        /// unchanged.
        /// </summary>
        public bool Bind(IParameterBinderTargets Targets)
        {
            bool ret = false;

            if (Targets != null)
            {
                foreach (IParameterBinderTarget T in Targets.ValueBinders.Values)
                {
                    mMenues.Bind(T);
                }

                _IsBinded = mMenues.IsBinded;
                ret = _IsBinded;
            }

            return ret;
        }

        public bool IsBinded
        {
            get
            {
                return _IsBinded;
            }
        }
        #endregion
    }
}
