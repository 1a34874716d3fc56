using System;
using System.Windows.Forms;
using System.Xml;
using melleria.Os32PlugIns.UnitInfo;
using melleria.PlugIn;
using melleria.protocol.Lecom;
using static melleria.protocol.Lecom.LecomStandard;
using melleria.Os32PlugIns.Wrapper;


namespace melleria.Os32PlugIns.Output
{
    /// <summary>
    /// Basis Klasse die als Plugin      
    /// </summary>
    public class Os32OutputPlugin : IOsPluginChild, IOsPluginTool, ISafetyUnit, ICloneable {
        /// <summary>
        /// Code für den Abruf der Output Informationen
        /// </summary>
        private Code mCodeOutputStatus;
        /// <summary>
        /// Code of the output-name text read in Init.
        /// </summary>
        private Code mCodeOutPutText = new Code("9c");
        /// <summary>
        /// Der DisplayName des Plugin Tab im Editor
        /// </summary>
        private string mName;
        /// <summary>
        /// sagt ob das Plug In Aktiv ist
        /// </summary>
        private Boolean mIsActive;

        /// <summary>
        /// der Parent
        /// </summary>
        private OsPlugInBase mParent;
        /// <summary>
        /// das jeweilige UI Element zum editieren des jeweiligen
        /// Plugin bzw wird beim laden hierein auch die Eigentlichen Daten gelegt
        /// </summary>
        private UserControl mUserControl;
        /// <summary>
        /// der Status des Plugin
        /// wird derzeit noch nicht in der GUI genutzt
        /// </summary>
        private eChildState mState;

        /// <summary>
        /// das FileWrapper Objekt
        /// </summary>
        private Os32FileWrapper mFileWrapper;
        
        private IOsPluginChild _Container = null;
        
        /// <summary>
        /// für das APP 32 Editor Fenster
        /// </summary>
        private Outputs mOutputs;
        #region Properties
        /// <summary>
        /// den Class Namen lesen/Schreiben
        /// </summary>
        public string Name
        {
            get
            {
                return mName;
            }
            set
            {
                mName = value;
            }
        }

        /// <summary>
        /// ist das Plugin Aktiv (Property)
        /// </summary>
        public Boolean IsActive
        {
            get
            {
                return mIsActive;
            }
            set
            {
                mIsActive = value;
            }
        }

        /// <summary>
        /// den Parent von diesem Object
        /// </summary>
        public OsPlugInBase Parent
        {
            get
            {
                return mParent;
            }
            set
            {
                mParent = value;
            }
        }

        /// <summary>
        /// das UserControl als Interface weil das Dynamic WebResourceAttribute
        /// nicht für C# gedacht ist.
        /// (ist für die GUI Visualisierung)
        /// </summary>
        public UserControl Interface
        {
            get
            {
                return mUserControl;
            }
            set
            {
                mUserControl = value;
            }
        }

        /// <summary>
        /// der Status des Plugins (lesen)
        /// </summary>
        public eChildState State
        {
            get
            {
                return mState;
            }
        }

        /// <summary>
        /// die Verlinkung auf einen Parent Klasse 
        /// mit weiterem Wissen wie FilenNamen
        /// bzw eingebettete Chanels bzw Gruppen
        /// in einem Device
        /// kann aber auch null bleiben.
        /// </summary>
        public IOsPluginChild Container
        {
            get { return _Container; }
            set { _Container = value; }
        }

        public bool IsSafetyUnit
        {
            get
            {
                return _IsSafetyUnit;
            }
        }

        /// <summary>
        /// Needs Interface set to an Os32OutputInterface. A null control throws
        /// NullReferenceException and any other control type throws InvalidCastException. The flag
        /// reaches only the outputs that exist now.
        /// </summary>
        public void SetToSafetyUnit(bool IsSafetyUnit)
        {
            _IsSafetyUnit = IsSafetyUnit;
            Os32OutputInterface ctrl = (Os32OutputInterface)mUserControl;
            ctrl.UpdateIsSafety(_IsSafetyUnit);
            mOutputs.SetToSafetyUnit(_IsSafetyUnit);
        }

        private bool _IsSafetyUnit = false;
        #endregion
        #region Initialisation
        /// <summary>
        /// Initialisieren diese Class
        /// mit default Einstellungen
        /// </summary>
        public Os32OutputPlugin()
        {
            InitData(this.GetType().Name);
        }

        /// <summary>
        /// Initialisieren diese Class
        /// mit einem Namen
        /// </summary>
        /// <param name="Name"></param>
        public Os32OutputPlugin(string Name)
        {
            InitData(Name);
        }

        /// <summary>
        /// Initialisieren der Daten
        /// </summary>
        /// <param name="Name"></param>
        private void InitData(string Name)
        {
            this.mName = Name;
            this.mIsActive = true;
            this.mParent = null;
            this.mFileWrapper = null;
            mOutputs = new Outputs();
            this.mState = default(eChildState);

        }
        #endregion
        #region public interface
        /// <summary>
        /// Init auf Basis eines Device
        /// </summary>
        /// <param name="Id">die ID des Device</param>
        /// <returns></returns>
        public bool Init(string Id)
        {
            bool retVal = false;
            UnitId lId = new UnitId();
            // An Id that is not a unit Id returns false without reading anything.
            if (lId.IsUnitId(Id))
            {
                lId.Id = Id;
                retVal = Init(lId);
            }
            return retVal;
        }

        /// <summary>
        /// Init auf Basis eines DeviceId
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public bool Init(UnitId Id)
        {
            // Needs SetFileWrapper first. Unlike Init(), this does not skip a trailing "\0" entry
            // or pass the safety flag to new outputs. It returns true even when no name was read.
            bool retVal = false;

            Os32FileWrapper.sResultString aOutPutText;
            aOutPutText = new Os32FileWrapper.sResultString();
            aOutPutText = mFileWrapper.ReadString(Id, mCodeOutPutText, 10240);
            if (aOutPutText.Result < 0)
            {
                return false;
            }
            string[] Separators = new string[] { "}" };

            string[] wert = aOutPutText.Value.Split(Separators, StringSplitOptions.None);
            for (int i = 0; i < wert.Length; i++)
            {
                if (i < wert.Length - 1)
                {
                    retVal = true;
                }
                else
                {
                    if (wert[i].Length > 0)
                    {
                        retVal = true;
                    }
                }
                if (retVal)
                {
                    UnitFamily retVal1 = mFileWrapper.UnitFamily;
                    // Name i pairs with Output_Bits[i], so the family must list at least as many
                    // bits as the text has names.
                    CommandEntry lOutPut = new CommandEntry(null, null, "00", retVal1.Output_Bits[i]);

                    // The key is the current count, so keys stay 0 to n-1 only when Children
                    // starts empty. Running Init again without Clear appends the names once more
                    // under new keys, while the bit index starts over at 0.
                    Output Current = Add(mOutputs.Children.Count, wert[i]);
                    Current.Command_Bit = lOutPut.GetHexBit();

                }
                // Reset per entry, so only the last entry is checked for being empty.
                retVal = false;
            }
            return true;
        }

        public bool Init()
        {
            bool retVal = false;
            // Without a wrapper, or when the family lists no output bits, this returns false and
            // adds nothing.
            if (mFileWrapper == null)
                return false;
            UnitFamily unitFamily = mFileWrapper.UnitFamily;
            if ((unitFamily.Output_Bits.Count == 0))
            {
                return false;
            }


            Os32FileWrapper.sResultString aOutPutText;
            aOutPutText = new Os32FileWrapper.sResultString();
            aOutPutText = mFileWrapper.ReadString(mCodeOutPutText, 10240);
            if (aOutPutText.Result < 0)
            {
                return false;
            }
            // Each name ends with "}". Example: "A}B}" splits into "A", "B" and a trailing "" that
            // is skipped, giving outputs 0 and 1. An empty name inside, as in "A}}B", still takes
            // a slot so later names keep their bit index; that output is created NotUsed.
            string[] Separators = new string[] { "}" };

            string[] wert = aOutPutText.Value.Split(Separators, StringSplitOptions.None);
            for (int i = 0; i < wert.Length; i++)
            {
                if (i < wert.Length - 1)
                {
                    retVal = true;
                }
                else
                {
                    if (wert[i].Length > 0)
                    {
                        // A last entry holding only "\0" counts as empty and is skipped.
                        if (wert[i] != "\0")
                        {
                            retVal = true;
                        }
                    }
                }
                if (retVal)
                {
                    CommandEntry lOutPut = new CommandEntry(null, null, "00", unitFamily.Output_Bits[i]);
                    Output Current = Add(mOutputs.Children.Count, wert[i]);
                    Current.Command_Bit = lOutPut.GetHexBit();

                }
                retVal = false;
            }
            // Runs after the outputs are added, since Outputs.SetToSafetyUnit and the bit types
            // of Outputs.UnitFamily only reach existing children.
            mOutputs.SetToSafetyUnit(_IsSafetyUnit);
            mOutputs.UnitFamily = unitFamily;

            return true;
        }

        /// <summary>
        /// das Update durchführen für den FileWrapper
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public bool CycleUpdate(string Id)
        {
            bool retVal = false;
            if (mIsActive)
            {
                UnitId lunitId = new UnitId();
                if (lunitId.IsUnitId(Id))
                {
                    lunitId.Id = Id;
                    retVal = CycleUpdate(lunitId);
                }
            }
            else
            {
                // An inactive plugin reports success without reading.
                retVal = true;
            }
            return retVal;
        }

        /// <summary>
        /// hierbei wird das Wrapper Objekt benutzt
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public bool CycleUpdate(UnitId Id)
        {
            Os32FileWrapper.sResultInt aOutPutText;
            aOutPutText = new Os32FileWrapper.sResultInt();
            // Uses the status code stored by SetFileWrapper or CycleUpdate(). It stays null until
            // one of them has seen a unit family.
            aOutPutText = mFileWrapper.ReadInt(Id, mCodeOutputStatus, true);
            if (aOutPutText.Result < 0)
            {
                return false;
            }
            // States are set before the tree is redrawn and before the safety outputs are read,
            // since both use the new OutputState and IsOn values.
            mOutputs.SetOutputState((UInt32)aOutPutText.Value);
            // Same precondition as SetToSafetyUnit: Interface must be an Os32OutputInterface.
            Os32OutputInterface ctrl = (Os32OutputInterface)mUserControl;
            ctrl.UpdateTree(mOutputs);
            if (_IsSafetyUnit)
            {
                ParseSafetyInformation();
            }
            return true;
        }

        /// <summary>
        /// hierbei wird kein Wrapper Objekt benutzt
        /// </summary>
        /// <returns></returns>
        public bool CycleUpdate()
        {
            if (mFileWrapper == null)
                return false;

            // Fetched again on every cycle, so the current unit family's code is used. This throws
            // NullReferenceException if the wrapper has no unit family.
            mCodeOutputStatus = mFileWrapper.UnitFamily.OUTPUT_STATUS;
            Os32FileWrapper.sResultInt aOutPutText;
            aOutPutText = new Os32FileWrapper.sResultInt();
            aOutPutText = mFileWrapper.ReadInt(mCodeOutputStatus, true);
            if (aOutPutText.Result < 0)
            {
                return false;
            }
            mOutputs.SetOutputState((UInt32)aOutPutText.Value);
            Os32OutputInterface ctrl = (Os32OutputInterface)mUserControl;
            ctrl.UpdateTree(mOutputs);
            if (_IsSafetyUnit)
            {
                ParseSafetyInformation();
            }

            return true;
        }

        /// <summary>
        /// diese Funktion tue ich wohl nicht benutzen
        /// </summary>
        /// <param name="Name"></param>
        public void SetGroupName(string Name)
        {
        }
        /// <summary>
        /// Fileohandler-Referenz
        /// </summary>
        public Os32FileWrapper FileWrapper
        {
            get
            {
                return this.mFileWrapper;
            }
        }
        public void SetFileWrapper(ref Os32FileWrapper Source)
        {
            mFileWrapper = Source;
            // Cleared first, so a null wrapper, or one without a unit family, leaves no status
            // code from the previous wrapper. Outputs.UnitFamily keeps its old value in that case.
            mCodeOutputStatus = null;
            if (mFileWrapper != null)
            {
                if (mFileWrapper.UnitFamily != null)
                {
                    mCodeOutputStatus = mFileWrapper.UnitFamily.OUTPUT_STATUS;
                    // Only outputs that already exist get bit types and tooltips from this
                    // assignment.
                    mOutputs.UnitFamily = mFileWrapper.UnitFamily; 
                }
            }
        }

        /// <summary>
        /// die Outputs Klasse
        /// </summary>
        public Outputs Outputs
        {
            get
            {
                return mOutputs;
            }
        }
        #endregion
        #region private interface

        /// <summary>
        /// einen neuen Output hinzufügen
        /// </summary>
        /// <param name="Number"></param>
        /// <param name="Name"></param>
        private Output Add(int Number, string Name)
        {

            // If the key is taken, the existing output is returned unchanged and the new name is
            // ignored.
            if (mOutputs.Children.ContainsKey(Number))
            {
                return mOutputs.Children[Number];
            }

            Output current = new Output(mOutputs, Name, Number);
            mOutputs.Children.Add(Number, current);
            return current;
        }
        #endregion
        #region public interface

        /// <summary>
        /// alle Daten löschen Interne eine Zuweisung zu mOutputs.Clear reicht.
        /// </summary>
        public void Clear()
        {
            // Same effect as Outputs.Clear.
            mOutputs.Children.Clear();
        }
        #endregion
        #region XML
        /// <summary>
        /// Umwandeln in ein Xml String
        /// </summary>
        /// <returns></returns>
        public XmlNode ToXml()
        {
            return mOutputs.ToXml();
        }
        #endregion
        #region ICloneable Members

        public object Clone()
        {
            // Returns an OutputsBase copy of the outputs, not a copy of the plugin.
            return mOutputs.Clone();
        }

        #endregion


        public bool GiveSafetyUnitInformation
        {
            get { return true; }
        }

        private SafetyUnitInformation _SafetyInformation = new SafetyUnitInformation();

        public SafetyUnitInformation SafetyInformation
        {
            get { return _SafetyInformation; }
        }

        /// <summary>
        /// Expects outputs under keys 0, 1, 5 and 7. With fewer than eight names read, the
        /// dictionary indexer throws KeyNotFoundException. It reads IsOn, so it must run after
        /// SetOutputState.
        /// </summary>
        private void ParseSafetyInformation()
        {
            if (!_IsSafetyUnit)
            {
                // immer OK
                _SafetyInformation.SetStates(eSafetyUnitStates.StateNormal, eSafetyUnitErrorStates.NoError);
                return;
            }

            Output item;
            item = mOutputs.Children[0]; // Safety Signal
            Output warning = mOutputs.Children[1]; // Safety Signal
            Output Error = mOutputs.Children[5];// Error Signal
            Output Error_Reset = mOutputs.Children[7]; // ErrorReset Signal
            // The arguments go as error, error reset, warning, safety signal, which is not the
            // order the outputs are fetched in.
            _SafetyInformation.SetStates(Error.IsOn, Error_Reset.IsOn, warning.IsOn, item.IsOn);
        }

        public object SafetyUnitInformationMessage
        {
            get { return _SafetyInformation.Information; }
        }


        public void UpdateUnitSafetyInformation(object Data)
        {
            //nicht benutzt
        }

    }
}
