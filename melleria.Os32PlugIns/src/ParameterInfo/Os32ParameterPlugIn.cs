using System;
using System.Windows.Forms;
using System.Collections.Generic;


using melleria.Os32PlugIns.ParameterInfo.Model;


using melleria.PlugIn;
using melleria.Os32PlugIns.Wrapper;

namespace melleria.Os32PlugIns.ParameterInfo
{
    /// <summary>
    /// DTS-Plugin to work with DTS-Parameter for a OS32
    /// * the DTS can load an validate a list of parameter files
    /// * the DTS can transmit the parameter files to the OS32
    ///  
    /// </summary>
    public class Os32ParameterPlugIn : IOsPluginChild, ISafetyUnit, IOsPluginTool, ICloneable, IPluginBinderSource, IBindable
    {

        /// <summary>
        /// Scheduler ..
        /// </summary>
        private ISchedulerInPut mScheduler;
        /// <summary>
        /// Must be set before LoadParFileDataList is called. That method queues the transmit on it
        /// without a null check, and InitData leaves it null.
        /// </summary>
        public ISchedulerInPut Scheduler
        {
            get { return mScheduler; }
            set { mScheduler = value; }
        }



        /// <summary>
        /// Name des Object ..
        /// </summary>
        private string mName;
        /// <summary>
        /// IsActive-Flag ..
        /// </summary>
        private bool mIsActive = false;

              
        /// <summary>
        /// die rufende Klasse (UserControl == OS32 !!!) ..
        /// </summary>
        private OsPlugInBase mParent;

        /// <summary>
        /// die User-Surface ..
        /// </summary>
        private UserControl mUserControl;
        /// <summary>
        /// ob der Zustand des Player ..
        /// </summary>
        private eChildState mState;

        /// <summary>
        /// FileWrapper-Klasse ..
        /// </summary>
        Os32FileWrapper mFileWrapper;

        /// <summary>
        /// Liste der Parameter ..
        /// </summary>
        ParameterListe mParameterListe;


        #region IOsPluginChild Members

        /// <summary>
        /// Name des Objektes ..
        /// </summary>
        public string Name
        {
            get { return mName; }
            set { mName = value; }
        }

        /// <summary>
        /// IsActive-Flag ..
        /// </summary>
        public bool IsActive
        {
            get { return mIsActive; }
            set { mIsActive = value; }
        }
               

        /// <summary>
        /// Rufendes Element ..
        /// </summary>
        public OsPlugInBase Parent
        {
            get { return mParent; }
            set { mParent = value; }

        }

        /// <summary>
        /// UserControl des Object ..
        /// </summary>
        public UserControl Interface
        {
            get { return mUserControl; }
            set { mUserControl = value; }
        }

        /// <summary>
        /// Player-State ..
        /// </summary>
        public eChildState State
        {
            get { return mState; }
        }

     
        IOsPluginChild _Container = null;     
        public IOsPluginChild Container
        {
            get { return _Container; }
            set { _Container = value; }
        }


        /// <summary>
        /// TestFunction ..
        /// </summary>
        /// <returns></returns>
        public bool Init()
        {
            // Both Init overloads pass their result straight through from the parameter list;
            // the view shows the menus read.
            bool rC = mParameterListe.Init();
            ((Os32ParameterInterface)Interface).UpdateTree(mParameterListe.Menues);
            return rC;
        }
        public bool Init(string Text, Action<string> GuiUpdate)
        {
            bool rC = mParameterListe.Init(Text, GuiUpdate);
            ((Os32ParameterInterface)Interface).UpdateTree(mParameterListe.Menues);
            return rC;
        }

        public void SetGroupName(string Name)
        {
        }

        /// <summary>
        /// löscht die Liste ..
        /// </summary>
        public void Clear()
        {
            // Clearing the stored safety message means the next message is taken and pushed to the
            // view, even when it equals the last one.
            mParameterListe.Clear();
            ((Os32ParameterInterface)Interface).UpdateTree(mParameterListe.Menues);

            _SafetyUnitInformationMsg = null;
        }
        


        /// <summary>
        /// FileWrapper ..
        /// </summary>
        public Os32FileWrapper FileWrapper
        {
            get { return mFileWrapper; }
        }

        /// <summary>
        /// Setzt den Os32FileWrapper ..
        /// </summary>
        public void SetFileWrapper(ref Os32FileWrapper Source)
        {
            // The plug-in and the parameter list share the same wrapper reference.
            mFileWrapper = Source;
            mParameterListe.SetFileWrapper(ref Source);
        }

        /// <summary>
        /// ParameterListe ..
        /// </summary>
        public ParameterListe  ParameterListe
        {
            get { return mParameterListe; }
        }

        /// <summary>
        /// Cyclic-Update ..
        /// </summary>
        /// <returns></returns>
        public bool CycleUpdate()
        {
            // Nothing is done cyclically here, and it always reports success.
            return true;
        }

        #endregion

        /// <summary>
        /// Func-Methoden für die ActivateData ..
        /// </summary>
        private Func<bool> _HasActivateData = null;
        private Func<bool> _GetActivateData = null;

        /// <summary>
        /// Constructor ..
        /// </summary>
        public Os32ParameterPlugIn()
        {
            // The default name is the class name, "Os32ParameterPlugIn".
            InitData(this.GetType().Name);
        }

        /// <summary>
        /// Constructor ..
        /// </summary>
        public Os32ParameterPlugIn(string Name)
        {
            InitData(Name);
        }

        /// <summary>
        /// Initialisierung der Strukturen ..
        /// </summary>
        private void InitData(string Name)
        {
            mName = Name;
            mIsActive = false;
            mParent = null;

            mFileWrapper = null;

            mScheduler = null;

            // The list is created once per instance with this plug-in as owner. Every other member
            // relies on it being non-null.
            mParameterListe = new ParameterListe("ParameterListe", this);
            mState = eChildState.Created;
        }

        /// <summary>
        /// Datenfile für die Daten ..
        /// </summary>
        /// <param name="DataList"></param>
        /// <returns></returns>
        private bool LoadParFileData(Dictionary<string, string> DataList)
        {
            // Null or empty input returns false without touching the list or the tree.
            if (DataList == null)
                return false;
            if (DataList.Count == 0)
                return false;

            // Interface must hold an Os32ParameterInterface, otherwise this cast throws.
            Os32ParameterInterface ctrView = (Os32ParameterInterface)Interface;

            foreach (string sKey in DataList.Keys)
            {
                string sValue = DataList[sKey];

                // Loading stops at the first key the list rejects. Keys handled before it stay
                // loaded, so the tree is refreshed on this path too and shows the partial state.
                if (!mParameterListe.LoadParfileValues(sKey, sValue))
                {
                    ctrView.UpdateTree(mParameterListe.Menues);
                    return false;
                }



            }

            /// **********************************************
            // Update Tree ...

            ctrView.UpdateTree(mParameterListe.Menues);
            return true;
        }

        /// <summary>
        /// Datenfile für die Daten ..
        /// </summary>
        /// <param name="DataList"></param>
        /// <returns></returns>
        public string LoadParFileDataList(Dictionary<string, string> DataList)
        {
            // The result is a string: "true" when the transmit was queued, "false" for null or
            // empty input, otherwise the name of the failing key.
            if (DataList == null)
                return "false";
            if (DataList.Count == 0)
                return "false";

            Os32ParameterInterface ctrView = (Os32ParameterInterface)Interface;

            /// **********************************************
            /// Überprüft pie Parameter eine Transfer ist möglich 
            /// 
            string rv = CheckParFileDataList(DataList);
            // Every value is checked before any is loaded, so a key that fails the check leaves
            // the list unchanged.
            if (rv != "true")
                return rv;


            /// **********************************************
            /// 
            foreach (string sKey in DataList.Keys)
            {
                string sValue = DataList[sKey];

                // A key can still fail while loading after passing the check. Earlier keys are
                // then already loaded and the failing key is returned.
                if (!mParameterListe.LoadParfileValues(sKey, sValue))
                {
                    ctrView.UpdateTree(mParameterListe.Menues);
                    return sKey;
                }

            }
      
            /// **********************************************

            string txtStart = "Start transmit of all parameters. Please wait ...";
            string txtReady = "Transmit of all parameters is finished.";
            string txtError = "ERROR: Transmit of all parameters is failed.";
            // All parameters go out as one scheduled operation. "true" means queued, not finished.
            Operation Active = new Operation(Name, mParameterListe.TransmitAll,
                    txtStart, txtReady, txtError);

            mScheduler.Add(Active);

            return "true";
        }

        /// <summary>
        /// Überprüfen einer Parameterliste ..
        /// </summary>
        /// <param name="DataList"></param>
        /// <returns></returns>
        private string CheckParFileDataList(Dictionary<string, string> DataList)
        {
            if (DataList == null)
                return "false";
            if (DataList.Count == 0)
                return "false";

            Os32ParameterInterface ctrView = (Os32ParameterInterface)Interface;

            /// **********************************************
            /// 
            foreach (string sKey in DataList.Keys)
            {
                string sValue = DataList[sKey];

                // Only checks the value and does not change the list. The key returned is the
                // first failure in dictionary enumeration order.
                if (!mParameterListe.CheckParfileValues(sKey, sValue))
                {              
                    return sKey;
                }

            }
       
            return "true";
        }

        /// <summary>
        /// Geben der Liste der Parameter ..
        /// </summary>
        /// <returns></returns>
        public ParameterListeBase GetData()
        {
            return (ParameterListeBase)mParameterListe.Clone();
        }

        /// <summary>
        /// Clonen ..
        /// </summary>
        /// <returns></returns>
        public ParameterListe CloneData()
        {
            return (ParameterListe)mParameterListe.Clone();
        }

        /// <summary>
        /// ActivateMethode ..
        /// </summary>
        /// <returns></returns>
        private Operation GetActivateDataOperation()
        {
            // Wraps CheckingActivateData so it runs as a scheduled operation.
            Operation ActiveObject = new Operation("Checking ActivateData", CheckingActivateData);
            return ActiveObject;
        }
        /// <summary>
        /// Prüft ob alle Daten geschrieben und gelesen wurden ..
        /// 0 = Okay ..
        /// 1 = ist beschäftigt ..
        /// 100 = hat keine Daten ..
        /// 1000 = undefinierter Zustand ..
        /// </summary>
        /// <returns></returns>
        private int CheckingActivateData()
        {
            // Result codes: 1000 when either delegate is unset, 100 when there is no data, 1 when
            // the data was not got yet, 0 when done.
            if (_HasActivateData == null)
                return 1000;
            if (_GetActivateData == null)
                return 1000;

            if (!_HasActivateData())
                return 100;

            // Only reached when HasActivateData returned true, so GetActivateData is never called
            // without data.
            if (!_GetActivateData())
                return 1;

            return 0;
        }


        /// <summary>
        /// set: Func-Methode ..
        /// </summary>
        public Func<bool> HasActivateData
        {
            get { return _HasActivateData; }
            set { _HasActivateData = value; }
        }
        /// <summary>
        /// set: Action-Methode ..
        /// </summary>
        public Func<bool> GetActivateData
        {
            get { return _GetActivateData; }
            set { _GetActivateData = value; }
        }

        #region ICloneable Members

        /// <summary>
        /// ICloneable implementation ..
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // Returns a clone of the parameter list, not of the plug-in, so the result is not an
            // Os32ParameterPlugIn.
            return mParameterListe.Clone();
        }

        #endregion

        #region ISafetyUnit Members

        bool _IsSafetyUnit = false;
        /// <summary>
        /// Vergibt eine Instanz SafetyUnit ..
        /// </summary>
        public bool IsSafetyUnit
        {
            get { return _IsSafetyUnit; }
        }

        /// <summary>
        /// setzt die Instanz als SafetyUnit ..
        /// </summary>
        public void SetToSafetyUnit(bool IsSafetyUnit)
        {
            // The flag goes to the list first, then to the view. Unlike
            // UpdateUnitSafetyInformation, this path needs the user control to be set.
            _IsSafetyUnit = IsSafetyUnit;
            mParameterListe.UpdateIsSafety(_IsSafetyUnit);

            /// update the View ..
            Os32ParameterInterface xGUI = (Os32ParameterInterface)mUserControl;
            xGUI.UpdateIsSafety(_IsSafetyUnit);
        }

        /// <summary>
        /// geben der SafetyUnitInformationMessage als Property ..
        /// </summary>
        /// <returns></returns>
        public object SafetyUnitInformationMessage
        {
            get { return _SafetyUnitInformationMsg; }
        }

        /// <summary>
        /// diese Klasse benötigt keine Message von der SafetyUnit ..
        /// </summary>
        public bool GiveSafetyUnitInformation
        { 
            // Always false.
            get { return false; }
        }

        /// <summary>
        /// interner Speicher der SafetyUnitInformationMessage
        /// </summary>
        SafetyUnitInformationMessage _SafetyUnitInformationMsg = null;

        /// <summary>
        /// eine eigene Methode zur Implementation ..
        /// </summary>
        /// <param name="Data"></param>
        public  void UpdateUnitSafetyInformation(object Data)
        {
            if (Data == null)
                return;

            /// Can't do a direct compare because of .: 
            /// 
            /// System.RuntimeType
            /// 
            string RuntimeTypeName = Data.GetType().Name;
            // Matching is by simple type name only. The cast below still needs the real type.
            if (!RuntimeTypeName.Equals(@"SafetyUnitInformationMessage"))
                return;

            SafetyUnitInformationMessage SafetyMsg = (SafetyUnitInformationMessage)Data;
            // The first message is always stored. A later message equal to the stored one returns
            // early, so the view only hears about changes.
            if (_SafetyUnitInformationMsg == null)
                _SafetyUnitInformationMsg = SafetyMsg;
            else
            {
                if (_SafetyUnitInformationMsg.Equals(SafetyMsg))
                    return;
            }

            _SafetyUnitInformationMsg = SafetyMsg;

            /// update the View ..
            Os32ParameterInterface xGUI = (Os32ParameterInterface)mUserControl;
            // A missing view is tolerated here; the message is still stored.
            if (xGUI != null)
            {
                xGUI.UpdateUnitSafetyInformation(_SafetyUnitInformationMsg);
            }
        }

        #endregion

        #region IOsPluginTool Interface Members

        /// <summary>
        /// Returns the Parameter by Menu- and ParameterName ..
        /// </summary>
        /// <param name="MenuName"></param>
        /// <param name="ParameterName"></param>
        /// <returns></returns>
        public Parameter GetParameter(string MenuName, string ParameterName)
        {
            if (mParameterListe.Menues.Count == 0)
                return null;


            /// Check Menu ..
            /// 
            Menu xMenu = mParameterListe.Menues[MenuName];
            if (xMenu == null) 
                return null;

            return null;
        }

        #endregion


        #region IBindable Members

        public bool IsBinded 
        {
            get { return mParameterListe.IsBinded; }
        }

        /// <summary>
        /// Only ChangeBindingCmd.Bind binds. Every other command unbinds the list.
        /// </summary>
        public void BindingChanged(object sender, BindingChangedArgs e) 
        {
            ChangeBindingCmd changeBindingCmd = e.ChangingTo;

            if (changeBindingCmd == ChangeBindingCmd.Bind)
            {
                mParameterListe.Bind(e.BindingList as IParameterBinderTargets);
            }
            else
            {
                mParameterListe.Unbind();
            }
        }

        /// <summary>
        /// Always bindable.
        /// </summary>
        public bool IsBindable
        {
            get { return true; }
        }
        #endregion
    }
}
