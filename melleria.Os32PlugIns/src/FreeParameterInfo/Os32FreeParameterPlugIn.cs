/*
 * Supplies the special parameters for the connected unit and queues their loading, writing and
 * saving as operations on a scheduler. Construction creates the parameter list and loads the
 * family definitions from OsFreeParameterFileList.xml in the _intern\OsFreeParameter folder next
 * to the executable. SetUnitIdentifier selects the current family and firmware. Load then queues
 * LoadFile, which builds the list from the firmware's file, attaches the file wrapper, reads all
 * values and passes the menus to the panel's UpdateTree. The safety flag goes to both the list and
 * the panel, while unit state messages go to the panel only when they differ from the previous
 * one.
 */
using System;
using System.ComponentModel;

using System.IO;
using System.Windows.Forms;

using melleria.PlugIn;
using melleria.Os32PlugIns.Wrapper;


namespace melleria.Os32PlugIns.FreeParameterInfo
{
    public class Os32FreeParameterPlugIn : IOsPluginChild, ISafetyUnit, IOsPluginTool, ICloneable, IBindable
    {

        /// <summary>
        /// Load, Write and Save queue their work here; while it is null those calls do nothing.
        /// </summary>
        private ISchedulerInPut mScheduler;

        private string mName;
        private bool mIsActive;
        private melleria.PlugIn.OsPlugInBase mParent;
        /// <summary>
        /// Set by the panel through Interface. Clear and SetToSafetyUnit call it without a null
        /// check, so the panel has to be attached first.
        /// </summary>
        private Os32FreeParameterInterface mUserControl;
        private melleria.PlugIn.eChildState mState;

        private Os32FileWrapper mFileWrapper;


        /// <summary>
        /// Scheduler: DataRoot/BaseRoot
        ///     Verteiler fuer Daten und Befehle
        /// </summary>
        /// <value></value>
        public ISchedulerInPut Scheduler
        {
            get
            {
                return mScheduler;
            }
            set
            {
                mScheduler = value;
            }
        }


        public string Name
        {
            get { return mName; }
            set { mName = value; }
        }

        public bool IsActive
        {
            get { return mIsActive; }
            set { mIsActive = value; }
        }

        public OsPlugInBase Parent
        {
            get { return mParent; }
            set { mParent = value; }
        }

        public System.Windows.Forms.UserControl Interface
        {
            get { return mUserControl; }
            set
            {
                // Values of any other type are ignored, and the earlier panel is kept.
                if (value is Os32FreeParameterInterface)
                {
                    mUserControl = (Os32FreeParameterInterface)value;
                }
            }
        }

        public melleria.PlugIn.eChildState State
        {
            get { return mState; }
        }


        private melleria.PlugIn.IOsPluginChild _Container = null;
        public melleria.PlugIn.IOsPluginChild Container
        {
            get
            {
                return _Container;
            }
            set
            {
                _Container = value;
            }
        }




        public bool Init()
        {
            bool Ok;
            Ok = mParameterListe.Init();
            return Ok;
        }

        public bool Init(string Text, Action<string> GuiUpdate)
        {
            bool Ok;
            Ok = mParameterListe.Init(Text, GuiUpdate);
            return Ok;
        }


        public void Clear()
        {
            // Dropping the stored message makes the next unit message pass the change check even
            // if it equals the old one. The panel is then disabled, the list emptied and the tree
            // detached.
            _SafetyUnitInformationMsg = null;

            mUserControl.UpdateEnable(false);
            mParameterListe.Clear();
            
            mUserControl.Clear();
        }


        // Dokumentenhandler != null
        public Os32FileWrapper FileWrapper
        {
            get
            {
                return mFileWrapper;
            }
        }

        public void SetFileWrapper(ref Os32FileWrapper Source)
        {
            // The wrapper is also kept here because LoadFile passes it to the list again after
            // every reload.
            mFileWrapper = Source;

            // update my list and all lists (for SafetyPeripherie):
            mParameterListe.SetFileWrapper(ref Source);
        }


        // ----




        private string _RootFileList = "OsFreeParameterFileList.xml";
        private DirectoryInfo _ApplicationDir = null;
        private DirectoryInfo _WorkingDir = null;

        private FileInfo _FileInfoFileList = null;

        private FreeParameterFamilies _basisParameterFamilies = new FreeParameterFamilies();

        private FreeParameterListe mParameterListe = null;

        /// <summary>
        /// Starts empty. SetUnitIdentifier replaces it, Load quotes its Family and Firmware in
        /// error headlines, and Save passes it along with the file.
        /// </summary>
        private UnitIdentifier _UnitIdentifier = new UnitIdentifier();

        public FreeParameterFamilies bpFamilies
        {
            get { return _basisParameterFamilies; }
        }

        public FreeParameterListe ParameterListe
        {
            get
            {
                return mParameterListe;
            }
        }


   
        /// <summary>
        /// Nothing is done per cycle; the method always returns true.
        /// </summary>
        public bool CycleUpdate()
        {
            return true;
        }


        public Os32FreeParameterPlugIn()
        {
            InitData(GetType().Name);
        }

        public Os32FreeParameterPlugIn(string Name)
        {
            InitData(Name);
        }

        private void InitData(string Name)
        {
            mName = Name;
            mIsActive = false;
            mParent = null;
            mFileWrapper = null;
            mScheduler = null;

            // The list receives this plug-in as its owner.
            mParameterListe = new FreeParameterListe("FreeParameterListe",this);

            mState = default(eChildState);

            // The directory of the running executable is the base for the _intern working folder.
            FileInfo Finfo = new FileInfo(System.Windows.Forms.Application.ExecutablePath);
            _ApplicationDir = new DirectoryInfo(Finfo.Directory.FullName);
            _WorkingDir = new DirectoryInfo(_ApplicationDir.FullName + "\\_intern");

            // Resolves to <executable dir>\_intern\OsFreeParameter\OsFreeParameterFileList.xml.
            _FileInfoFileList = new FileInfo(_WorkingDir + "\\" + "OsFreeParameter" + @"\" + _RootFileList);

            // Family definitions are read once, at construction.
            _basisParameterFamilies.Load(_FileInfoFileList);
        }



        /// <summary>
        /// ActivateData ist der Datenträger für Laden vom DataPart
        /// </summary>
        /// <returns></returns>
        private Operation GetActivateDataOperation()
        {
            // Wraps CheckingActivateData as a scheduler operation; its integer result is the
            // operation's result.
            Operation myop = new Operation("Checking ActivateData", () => CheckingActivateData());
            return myop;
        }


        /// <summary>
        /// Return codes: 1000 when either delegate is unset, 100 when HasActivateData reports
        /// false, 0 when GetActivateData returns true, and 1 when it returns false. Has is asked
        /// before Get, so Get runs only when data is reported.
        /// </summary>
        private int CheckingActivateData()
        {
            if (_HasActivateData == null)
            {
                // fail...
                return 1000;
            }
            if (_GetActivateData == null)
            {
                // fail...
                return 1000;
            }
            if (_HasActivateData() == false)
            {
                return 100;
            }
            if (_GetActivateData() == true)
            {
                return 0;
            }
            return 1;
        }



        /// <summary>
        /// Supplied from outside; both delegates must be set before CheckingActivateData can return
        /// 0.
        /// </summary>
        private Func<bool> _HasActivateData = null;
        public Func<bool> HasActivateData
        {
            get
            {
                return _HasActivateData;
            }
            set
            {
                _HasActivateData = value;
            }
        }

        private Func<bool> _GetActivateData = null;
        public Func<bool> GetActivateData
        {
            get
            {
                return _GetActivateData;
            }
            set
            {
                _GetActivateData = value;
            }
        }



        // ICloneable
        public object Clone()
        {
            return null;
        }




        // ----


        private bool _IsSafetyUnit = false;
        public bool IsSafetyUnit
        {
            get
            {
                return _IsSafetyUnit;
            }
        }

        public void SetToSafetyUnit(bool IsSafetyUnit)
        {
            // The list is updated before the panel. The panel then recolours the tree and pushes
            // the flag into its model and menus.
            _IsSafetyUnit = IsSafetyUnit;
            mParameterListe.UpdateIsSafety(_IsSafetyUnit);
            mUserControl.UpdateIsSafety(_IsSafetyUnit);
        }

      

        public object SafetyUnitInformationMessage
        {
            get
            {
                return _SafetyUnitInformationMsg;
            }
        }

        public bool GiveSafetyUnitInformation
        {
            get
            {
                return false;
            }
        }

        private SafetyUnitInformationMessage _SafetyUnitInformationMsg = null;
        /// <summary>
        /// Passes on only changed unit state to the panel. Null data and objects whose runtime type
        /// name is not SafetyUnitInformationMessage are ignored. The name check runs before the
        /// cast, so other types return quietly instead of throwing.
        /// </summary>
        public void UpdateUnitSafetyInformation (object Data)
        {
            if (Data == null)
            {
                // fail
                return;
            }

            string DataTypeName;
            DataTypeName = Data.GetType().Name;
            if (DataTypeName.Equals("SafetyUnitInformationMessage") == false)
            {
                return;
            }

            SafetyUnitInformationMessage Msg = (SafetyUnitInformationMessage)Data;
            if (_SafetyUnitInformationMsg == null)
            {
                _SafetyUnitInformationMsg = Msg;
            }
            else
            {
                // A message equal to the stored one by Equals is dropped. The first message after
                // construction or Clear always reaches the panel.
                if (_SafetyUnitInformationMsg.Equals(Msg))
                {
                    // hat sich nichts geändert
                    return;
                }
                _SafetyUnitInformationMsg = Msg;
            }

            if (mUserControl != null)
            {
                mUserControl.UpdateUnitSafetyInformation(_SafetyUnitInformationMsg);
            }
        }



        // ----

        public FreeParameterMenu GetParameter (string MenuName, string ParameterName)
        {
            if (mParameterListe.Menues.Count == 0)
            {
                return null;
            }

            FreeParameterMenu menu = mParameterListe.Menues[MenuName];
            if (menu == null)
            {
                return null;
            }

            return null;
        }



        public bool IsBindable
        {
            get
            {
                return false;
            }
        }

        public void SetGroupName(string Name)
        {
        }


        /// <summary>
        /// A null or empty identifier becomes a new empty UnitIdentifier; otherwise only Family and
        /// Firmware are copied into a fresh one. The families decide whether this counts as a
        /// modification. A modification still returns false when the new selection has no family or
        /// no firmware.
        /// </summary>
        public bool SetUnitIdentifier(UnitIdentifier Identifier)
        {
            bool IsModified = false;
            if (Identifier != null)
            {
                if (Identifier.IsEmpty)
                {
                    _UnitIdentifier = new UnitIdentifier();
                }
                else
                {
                    _UnitIdentifier = new UnitIdentifier(Identifier.Family, Identifier.Firmware);
                }
            }
            else
            {
                _UnitIdentifier = new UnitIdentifier();
            }

            IsModified = _basisParameterFamilies.SetUnitIdentifier(_UnitIdentifier);
            if (IsModified == false)
            {
                // updated nicht erforderlich
                return IsModified;
            }


            FreeParameterFamily Parfam = _basisParameterFamilies.CurrentFamily;
            if (Parfam == null)
            {
                return false;
            }

            FreeParameterFirmware ParFiltyp = Parfam.CurrentBasisParameterFirmware;
            if (ParFiltyp == null)
            {
                return false;
            }

            return IsModified;
        }

        /// <summary>
        /// Load des aktuell gewählten Files
        /// </summary>
        public void Load()
        {
            // Without a scheduler nothing is queued, and the headline is left unchanged.
            if (mScheduler != null)
            {
                FreeParameterFamily ParFamily = _basisParameterFamilies.CurrentFamily;
                if (ParFamily == null)
                {
                    // For a family without definitions the headline reads "Special Parameters: no
                    // definition for " followed by the family; a missing firmware appends the
                    // firmware too.
                    mUserControl.HeadLineText = "Special Parameters: no definition for " + _UnitIdentifier.Family;
                    return;
                }

                FreeParameterFirmware ParFiltyp = ParFamily.CurrentBasisParameterFirmware;
                if (ParFiltyp == null)
                {
                    mUserControl.HeadLineText = "Special Parameters: no definition for " + _UnitIdentifier.Family + " " + _UnitIdentifier.Firmware;
                    return;
                }
                // Resets the headline before queueing, which removes an earlier "no definition"
                // message.
                mUserControl.HeadLineText = "Special Parameters";

                string BeginText = "Start loading parameter file >" + ParFiltyp.FileInfo.Name + "<. Please wait ...";
                string EndText = "Loading is finished.";
                string FailText = "ERROR: Loading failed.";

                Operation Load;
                // The scheduler receives LoadFile together with the begin, end and fail texts.
                Load = new Operation("loading parameter file", () => LoadFile(), BeginText, EndText, FailText);

                mScheduler.Add(Load);
            }
        }



        /// <summary>
        /// zum Nachladen einer Datei
        /// </summary>
        /// <returns></returns>
        private int LoadFile()
        {
            int Ok = 1;
            try
            {
                // Runs later on the scheduler, so family and firmware are read again rather than
                // taken from Load.
                FreeParameterFamily ParFamily = _basisParameterFamilies.CurrentFamily;
                if (ParFamily == null)
                {
                    return 1;
                }

                FreeParameterFirmware ParFiltyp = ParFamily.CurrentBasisParameterFirmware;
                if (ParFiltyp == null)
                {
                    return 1;
                }

                // diese generische Datenstruktur bauen wir auf
                mParameterListe.Load(ParFiltyp.FileInfo);

                // Order: build the structure from the file, attach the file wrapper, read all
                // values, then give the menus to the panel, which moves to its UI thread inside
                // UpdateTree.
                mParameterListe.SetFileWrapper(ref mFileWrapper);

                // und lesen einmal aus
                mParameterListe.ReadAll();

                // automatisch nach einem Update wird auch eine GUIauffrischung aufgerufen...
                mUserControl.UpdateTree(mParameterListe.Menues);
            }
            catch (Exception ex)
            {
                // Exceptions are caught here, so a failing load does not escape the operation.
                string Test = ex.Message;
            }

            return Ok;
        }

        /// <summary>
        /// Queues writing all free parameters to the unit; the panel shows the written values as
        /// transmitted.
        /// </summary>
        public void Write()
        {
            // Without a scheduler nothing is queued; otherwise the list's WriteAll result becomes
            // the operation's result.
            if (mScheduler != null)
            {
                mScheduler.Add(new Operation("writing free parameters", () => mParameterListe.WriteAll(),
                    "Start writing the special parameters. Please wait ...", "Writing is finished.", "ERROR: Writing failed."));
            }
        }

        /// <summary>
        /// Queues saving the menus and values into the parameter file they were loaded from.
        /// </summary>
        public void Save()
        {
            // Needs both a scheduler and the file the list was loaded from. The operation passes
            // the current unit identifier to Save and maps success to 1 and failure to 0.
            if (mScheduler != null && mParameterListe.FileInformation != null)
            {
                mScheduler.Add(new Operation("saving parameter file", () => mParameterListe.Save(mParameterListe.FileInformation, _UnitIdentifier) ? 1 : 0,
                    "Start saving parameter file >" + mParameterListe.FileInformation.Name + "<. Please wait ...", "Saving is finished.", "ERROR: Saving failed."));
            }
        }
    }
}
