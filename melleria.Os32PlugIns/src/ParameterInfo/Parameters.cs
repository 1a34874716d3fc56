/*
 * Holds the parameters of one menu in a dictionary keyed by their code and runs bulk operations
 * over them. Read, ReadBack, Write and their variants walk the children in dictionary order, call
 * the matching per-parameter method, copy that parameter's status text into StatusString and stop
 * at the first negative result. The file wrapper, the safety flag and the safety state are pushed
 * down to every current child when they are set. Binding targets are routed to the child whose key
 * matches the target's code. WriteAndActivate adds an activation write and then adjusts the
 * PC-side serial device to any written interface codes.
 */
namespace melleria.Os32PlugIns.ParameterInfo {
    using melleria.Os32PlugIns.Wrapper;
    using melleria.protocol.Lecom;
    using System.Collections.Generic;

    public class Parameters : IBinding<IParameterBinderTarget>, System.ICloneable {
        // Klasse verwaltet Menu-Einträge

        #region Datenelemente

        private Dictionary<string, Parameter> mChildren = new Dictionary<string, Parameter>();

        private string mName;
        private ParameterInfo.Menu mParent;
        /// <summary>
        /// Status text of the child handled last by a Read, ReadBack or Write loop; empty until one
        /// of them runs.
        /// </summary>
        private string _StatusString;
        private Os32FileWrapper mFileWrapper;

        // Safety Information
        private eSafetyUnitStates _SafetyUnitStates = eSafetyUnitStates.StateProgramming;
        /// <summary>
        /// Decides in UpdateUnitSafetyInformation whether the unit's reported state is taken over
        /// or forced to StateProgramming.
        /// </summary>
        private bool _IsSafety = false;
        /// <summary>
        /// Cached result of the IsBinded scan; Bind sets it on success and Unbind clears it.
        /// </summary>
        private bool _IsBinded = false;
        #endregion

        #region Eigenschaften

        public string Name {
            get { return mName; }
            set { mName = value; }
        }

        public ParameterInfo.Menu Parent {
            get { return mParent; }
            set { mParent = value; }
        }

        public string StatusString {
            get { return _StatusString; }
        }

        public Os32FileWrapper FileWrapper {
            get { return mFileWrapper; }
        }

        /// <summary>
        /// Stores the wrapper and hands the same reference to every current child; only children
        /// present at call time receive it here.
        /// </summary>
        public void SetFileWrapper(ref Os32FileWrapper Source) {
            this.mFileWrapper = Source;
            foreach (Parameter P in (this.mChildren.Values)) {
                P.SetFileWrapper(ref Source);
            }
        }
        #endregion

        #region Children

        /// <summary>
        /// Replacing the dictionary does not reparent the entries and does not pass them the file
        /// wrapper.
        /// </summary>
        public Dictionary<string, Parameter> Children {
            set {
                this.mChildren = value;
            }
            get {
                return this.mChildren;
            }
        }

        public int Count {
            get { return this.mChildren.Count; }
        }

        public bool HasChildren {
            get {
                if (this.mChildren.Count > 0) {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Keyed by code: the setter replaces only an existing entry and silently ignores an
        /// unknown key, and the getter returns null for one.
        /// </summary>
        public Parameter this[string Key] {
            set {
                if (this.Exist(Key)) {
                    this.mChildren[Key] = value;
                }
            }

            get {
                if (this.Exist(Key)) {
                    return (Parameter)this.mChildren[Key];
                }
                return null;
            }
        }

        /// <summary>
        /// Searches by the parameter's Name, not by its dictionary key, with a linear scan that
        /// returns the first match in dictionary order, or null when nothing matches.
        /// </summary>
        public Parameter GetByName(string ParameterName) {
            if (this.mChildren.Count == 0) {
                return null;
            }
            foreach(Parameter EachParameter in this.mChildren.Values) {
                if (EachParameter.Name.Equals(ParameterName)) {
                    return EachParameter;
                }
            }
            return null;
        }

        public void Clear() {
            this.mChildren.Clear();
        }

        public bool Exist(string Key) {
            return this.mChildren.ContainsKey(Key);
        }

        /// <summary>
        /// Same Name scan as GetByName, reporting only whether a match exists.
        /// </summary>
        public bool ExistName(string Name) {
            if (this.mChildren.Count == 0) {
                return false;
            }
            foreach (Parameter EachParameter in this.mChildren.Values) {
                if (EachParameter.Name.Equals(Name)) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// For a known code the existing entry is returned and its text is not changed, so adding
        /// the same code twice yields one parameter.
        /// </summary>
        public Parameter Add(string Code, string Text) {
            Parameter NewParameter = null;
            if (this.mChildren.ContainsKey(Code)) {
                NewParameter = (Parameter)this.mChildren[Code];
            }
            else {
                NewParameter = new Parameter(Text, Code, this);
                this.mChildren.Add(Code, NewParameter);
            }
            return NewParameter;
        }

        public Parameter Add(string Code, string Text, bool IsDummy) {
            Parameter NewParameter = null;
            if (this.mChildren.ContainsKey(Code)) {
                NewParameter = (Parameter)this.mChildren[Code];
            }
            else {
                NewParameter = new Parameter(Text, Code, this, IsDummy);
                // The dummy is stored under the code plus an underscore and the current count,
                // e.g. code 12 with 3 entries becomes key 12_3, so several dummies with one code
                // can coexist; the lookup above matches only an entry stored under the plain code.
                this.mChildren.Add(Code + "_" + this.mChildren.Count.ToString(), NewParameter);
            }
            return NewParameter;
        }

        #endregion

        #region Konstuktoren

        /// <summary>
        /// Starts with no file wrapper; SetFileWrapper must run before anything that reaches the
        /// wrapper, such as WriteAndActivate.
        /// </summary>
        public Parameters(ParameterInfo.Menu Parent) {
            this.mName = "Parameters";
            this.mParent = Parent;
            this.mFileWrapper = null;
            this._StatusString = string.Empty;
        }
        #endregion

        #region Public Methoden

        /// <summary>
        /// Ladet die Parameterwerte von OS32 falls sie nicht vorhanden sind.
        /// </summary>
        public int Read() {
            // -10000 is returned unchanged when there are no children; otherwise the result is the
            // last child's, or the first negative one, which ends the loop and leaves later
            // children unread.
            int Result = -10000;
            foreach (Parameter EachParameter in this.mChildren.Values) {
                Result = EachParameter.Read();
                this._StatusString = EachParameter.StatusString;
                if (Result < 0) {
                    break;
                }
            }
            return Result;
        }

        /// <summary>
        /// Ladet die Parameterwerte von OS32 falls sie nicht vorhanden sind.
        /// </summary>
        public int Read(string Text, System.Action<string> GuiUpdate) {
            int Result = -10000;
            foreach (Parameter EachParameter in this.mChildren.Values) {
                // The callback is optional and, when given, is called before each child is read,
                // with the prefix text and the parameter Id.
                if (GuiUpdate != null) {
                    GuiUpdate(Text + " - Load parameter [" + EachParameter.Id + "]");
                }
                Result = EachParameter.Read();
                this._StatusString = EachParameter.StatusString;
                if (Result < 0) {
                    break;
                }
            }
            return Result;
        }

        /// <summary>
        /// Ladet die Parameterwerte von OS32 falls sie nicht vorhanden sind.
        /// Oder aber, wenn der Parameter per default immer lesen angenommen wird. 
        /// </summary>
        public int Read(string Text, System.Action<string> GuiUpdate, bool EnforceRead) {
            int Result = -10000;
            foreach (Parameter EachParameter in this.mChildren.Values) {
                if (GuiUpdate != null) {
                    GuiUpdate(Text + " - Load parameter [" + EachParameter.Id + "]");
                }
                // EnforceRead is passed through to each child's Read overload.
                Result = EachParameter.Read(EnforceRead);
                this._StatusString = EachParameter.StatusString;
                if (Result < 0) {
                    break;
                }
            }
            return Result;
        }

        /// <summary>
        /// Löscht die aktuellen Parameter und ladet die Parameterwerte von OS32.
        /// </summary>
        public int ReadBack() {
            // Starts at 1, so an empty collection reports 1; each non-negative child result
            // replaces it until one child returns 0, after which 0 sticks. For results 1, 0, 2 the
            // value goes 1, 0, 0 and 0 is returned; for results 1, 2 the method returns 2.
            int ReadBackResult = 1;
            int RetValue = -10000;
            foreach (Parameter EachParameter in this.mChildren.Values) {
                RetValue = EachParameter.ReadBack();
                this._StatusString = EachParameter.StatusString;
                if (RetValue < 0) {
                    // A negative result is returned at once and the later children are not read
                    // back.
                    return RetValue;
                }
                if (ReadBackResult != 0) {
                    ReadBackResult = RetValue;
                }
            }
            return ReadBackResult;
        }

        /// <summary>
        /// Löscht die aktuellen Parameter und ladet die Parameterwerte von OS32.
        /// Für jeden Parameter wird eine Row in der Anzeige aktualisiert
        /// </summary>
        public int ReadBack(string Text, System.Action<string> GuiUpdate) {
            // Same accumulation as ReadBack(), with an optional progress message per parameter
            // before it is read back.
            int ReadBackResult = 1;
            int RetValue = -10000;
            foreach (Parameter EachParameter in this.mChildren.Values) {
                if (GuiUpdate != null) {
                    GuiUpdate(Text + " - Readback parameter [" + EachParameter.Id + "]");
                }
                RetValue = EachParameter.ReadBack();
                this._StatusString = EachParameter.StatusString;
                if (RetValue < 0) {
                    return RetValue;
                }
                if (ReadBackResult != 0) {
                    ReadBackResult = RetValue;
                }
            }
            return ReadBackResult;
        }

        /// <summary>
        /// Löscht die aktuellen Parameter und ladet die Parameterwerte von OS32.
        /// </summary>
        public int ReadBackTransmited() {
            // Unlike ReadBack, the result is simply the last child's, or -10000 when there are no
            // children.
            int Result = -10000;
            foreach (Parameter EachParameter in this.mChildren.Values) {
                Result = EachParameter.ReadBackTransmited();
                this._StatusString = EachParameter.StatusString;
                if (Result < 0) {
                    break;
                }
            }
            return Result;
        }

        /// <summary>
        /// Schreibt alle Parameter auf dem UNIT
        /// </summary>
        public int Write() {
            // Writes every child whatever its status; with no children the result is -10000.
            int Result = -10000;
            foreach (Parameter EachParameter in this.mChildren.Values) {
                Result = EachParameter.Write();
                this._StatusString = EachParameter.StatusString;
                if (Result < 0) {
                    break;
                }
            }
            return Result;
        }

        /// <summary>
        /// Schreibt alle geänderten Parameter auf dem UNIT
        /// </summary>
        public int WriteChanged() {
            int Result = -10000;
            foreach (Parameter EachParameter in this.mChildren.Values) {
                // Only cIS_CHANGED parameters are written, while the others count as success with
                // 1, so the returned value comes from the last child visited; the status text is
                // still copied from each visited child.
                if (EachParameter.ParameterStatus == Parameter.eParameterStatus.cIS_CHANGED) {
                    Result = EachParameter.Write();
                }
                else {
                    Result = 1;
                }
                this._StatusString = EachParameter.StatusString;
                if (Result < 0) {
                    break;
                }
            }
            return Result;
        }

        /// <summary>
        /// Schreibt den geänderten Parameter auf dem UNIT und aktiviert die Parameter
        /// </summary>
        public int WriteAndActivate() {
            // The activation write happens only when no parameter write returned a negative
            // result.
            int Result = this.Write();
            if (Result < 0) {
                return Result;
            }
            melleria.protocol.Lecom.LecomStandard.Code ActivateCode = this.mFileWrapper.UnitFamily.Code_Activate_Data;
            // The activate code comes from the unit family and is written with value 1 over the
            // current connection, before the PC side is reconfigured below.
            Result = this.mFileWrapper.Write(ActivateCode, "1");

            // Its result is ignored, so the method returns the result of the activation write.
            this.CheckForSerialSettingCode();
            return Result;
        }

        /// <summary>
        /// Applies written interface codes to the local side: each child with a value is checked,
        /// and when at least one of codes 90, 91 or 92 is present the device is reopened once so
        /// the new settings take effect.
        /// </summary>
        private bool CheckForSerialSettingCode() {
            bool IsBaudParameterSet = false;
            foreach (Parameter EachParameter in this.mChildren.Values) {
                // One without a value (neither read nor set) leaves the PC side as it is.
                if (EachParameter.ParameterStatus == Parameter.eParameterStatus.cIS_NULL)
                    continue;
                string Code = EachParameter.Code.Value;
                int Value = EachParameter.Value;
                IsBaudParameterSet |= this.CheckForSerialSettingCode(Code, Value);
            }
            if (IsBaudParameterSet) {
                this.mFileWrapper.Device.Open();
            }
            return IsBaudParameterSet;
        }

        private bool CheckForSerialSettingCode(string Code, int Value) {
            bool result = true;
            switch (Code) {
                case "90":
                    // Code 90 stores the value in the wrapper's OsFilename; it still counts as a
                    // match and so triggers the reopen.
                    this.mFileWrapper.OsFilename.Value = (uint)Value;
                    break;
                case "91":
                    // Codes 91 and 92 convert the unit's numeric value to PC-side text through the
                    // translator, build a device setting named Baudrate or Setting from it and
                    // apply that setting.
                    string Baudrate = this.mFileWrapper.Translator.Os32ToPc.Baud(Value);
                    object NewDeviceSetting = this.mFileWrapper.Device.GetNewSetting("Baudrate", Baudrate);
                    this.mFileWrapper.Device.Setup(NewDeviceSetting);
                    break;
                case "92":
                    string Serial = this.mFileWrapper.Translator.Os32ToPc.SerialSettings(Value);
                    object SerialSetting = this.mFileWrapper.Device.GetNewSetting("Setting", Serial);
                    this.mFileWrapper.Device.Setup(SerialSetting);
                    break;
                default:
                    // Any other code leaves the device untouched and reports false.
                    result = false;
                    break;
            }
            return result;
        }

        public string GetCvsFormat(string MenuName, string Delimeter) {
            string Result = string.Empty;
            foreach (Parameter EachParameter in this.mChildren.Values) {
                // Each child contributes one entry prefixed by the menu name and the delimiter; an
                // empty collection gives an empty string.
                Result += MenuName + Delimeter + EachParameter.GetCvsFormat(Delimeter);
            }
            return Result;
        }

        /// <summary>
        /// Returns a ParametersBase, not a Parameters: each child is cloned as a ParameterBase,
        /// reparented to the new collection and keyed by its Key, and when two clones share a Key
        /// only the first is kept.
        /// </summary>
        public object Clone() {
            ParametersBase NewParameters = new ParametersBase();
            ParameterBase NewParameter = null;
            foreach (Parameter EachParameter in this.mChildren.Values) {
                NewParameter = (ParameterBase)EachParameter.Clone();
                NewParameter.Parent = NewParameters;
                if (!NewParameters.Children.ContainsKey(NewParameter.Key)) {
                    NewParameters.Children.Add(NewParameter.Key, NewParameter);
                }
                else {
                    string data = NewParameter.GetCvsFormat(";");
                }
            }
            return NewParameters;
        }

        public eSafetyUnitStates SafetyUnitStates {
            get { return _SafetyUnitStates; }
        }
        #endregion

        public void UpdateUnitSafetyInformation(SafetyUnitInformationMessage Msg) {
            // The reported state is taken over only for a safety collection; otherwise it is
            // forced to StateProgramming, and the children receive the message in both cases.
            if (this._IsSafety) {
                this._SafetyUnitStates = Msg.State;
            }
            else {
                this._SafetyUnitStates = eSafetyUnitStates.StateProgramming;
            }
            foreach (Parameter EachParameter in this.mChildren.Values) {
                EachParameter.UpdateUnitSafetyInformation(Msg);
            }
        }

        public bool IsSafety {
            get { return this._IsSafety; }
        }

        public void UpdateIsSafety(bool IsSafety) {
            // Stores the flag and pushes it to every current child.
            this._IsSafety = IsSafety;
            foreach (Parameter EachParameter in this.mChildren.Values) {
                EachParameter.UpdateIsSafety(this._IsSafety);
            }
        }

        public bool IsBinded {
            get {
				// Recomputed on every read: true as soon as one child is bound and false after all
				// children were scanned, with the flag cached in _IsBinded along the way.
				foreach(Parameter EachParameter in this.mChildren.Values) {
                    this._IsBinded = EachParameter.IsBinded;
                    if (this._IsBinded) {
                        return this._IsBinded;
                    }
                }
                return this._IsBinded;
            }
        }

        /// <summary>
        /// Unbinds only the children that report a binding, then clears the cached flag.
        /// </summary>
        public void Unbind() {
            foreach (Parameter EachParameter in this.mChildren.Values) {
                if (EachParameter.IsBinded) {
                    EachParameter.Unbind();
                }
            }
            this._IsBinded = false;
        }

        /// <summary>
        /// Eine Bindung wird nur abgenommen, wenn die Targets im DataBinder sind.
        /// Zur Zeit ist die Überprüfung absent. 
        /// </summary>
        /// <param name="Target">Der Target Wert zu neuesten Binder</param>
        public bool Bind(IParameterBinderTarget Target) {
            // The target's CodeValue selects the child stored under that key; an unknown code
            // returns false and leaves the flag unchanged, and only a successful child bind sets
            // it.
            if (this.Exist(Target.CodeValue)) {
                Parameter ParameterValue = this.mChildren[Target.CodeValue];
                bool BindResult = ParameterValue.Bind(Target);
                if (BindResult) {
                    this._IsBinded = true;
                }
                return BindResult;
            }
            return false;
        }
    }
}
