using System;
using System.Collections.Generic;
using melleria.Os32PlugIns.Wrapper;
using melleria.protocol.Lecom;

namespace melleria.Os32PlugIns.ParameterInfo
{
    /// <summary>
    /// The menus of the connected unit keyed by position, and the jobs over all their parameters:
    /// read, write, transmit, activate data and store to EEPROM with the unit family's codes.
    /// The bulk jobs skip menus without parameters and stop at the first negative result.
    /// </summary>
    public class Menues : IBinding<IParameterBinderTarget>
    {
        private string mName;

        public string Name
        {
            get { return mName; }
            set { mName = value; }
        }

        private ParameterListe mParent;

        public ParameterListe Parent
        {
            get { return mParent; }
        }

        private Dictionary<int, Menu> mChildren = new Dictionary<int, Menu>();

        public Dictionary<int, Menu> Children
        {
            get { return mChildren; }
        }

        public int Count
        {
            get { return mChildren.Count; }
        }

        /// <summary>
        /// The first menu of this name, or null.
        /// </summary>
        public Menu this[string Name]
        {
            get
            {
                foreach (Menu M in mChildren.Values)
                {
                    if (M.Name.Equals(Name))
                        return M;
                }
                return null;
            }
        }

        public Menues(string Name, ParameterListe Parent)
        {
            mName = Name;
            mParent = Parent;
        }

        public bool Exist(string Menuname)
        {
            return this[Menuname] != null;
        }

        public bool Exist(string Menuname, string Parametername)
        {
            Menu M = this[Menuname];
            return M != null && M.Parameters.ExistName(Parametername);
        }

        /// <summary>
        /// A key already present keeps its menu, which is returned.
        /// </summary>
        public Menu Add(int Key, string Name)
        {
            if (!mChildren.ContainsKey(Key))
                mChildren.Add(Key, new Menu(Name, Key, this));

            return mChildren[Key];
        }

        public void Clear()
        {
            mChildren.Clear();
        }

        #region Parameters of all menus
        private int ForEachMenu(Func<Parameters, int> Work)
        {
            int Result = -10000;
            foreach (Menu M in mChildren.Values)
            {
                if (!M.Parameters.HasChildren)
                    continue;

                Result = Work(M.Parameters);
                if (Result < 0)
                    break;
            }
            return Result;
        }

        public int Read()
        {
            return ForEachMenu(P => P.Read());
        }

        public int Read(string Text, Action<string> GuiUpdate)
        {
            return ForEachMenu(P => P.Read(Text, GuiUpdate));
        }

        public int Read(string Text, Action<string> GuiUpdate, bool EnforceRead)
        {
            return ForEachMenu(P => P.Read(Text, GuiUpdate, EnforceRead));
        }

        /// <summary>
        /// 1 when the unit holds every value, 0 when one differs, negative on an error.
        /// </summary>
        public int ReadBack(string Text, Action<string> GuiUpdate)
        {
            int ReadBackResult = 1;
            int Result = ForEachMenu(P =>
            {
                int Ret = P.ReadBack(Text, GuiUpdate);
                if (ReadBackResult != 0)
                    ReadBackResult = Ret;
                return Ret;
            });
            return Result < 0 ? Result : ReadBackResult;
        }

        public int Write()
        {
            return ForEachMenu(P => P.Write());
        }

        /// <summary>
        /// Each menu writes and activates its parameters; codes 90 to 92 also re-set the PC side
        /// of the serial link.
        /// </summary>
        public int WriteAndActivate()
        {
            return ForEachMenu(P => P.WriteAndActivate());
        }

        /// <summary>
        /// Writes and activates all parameters, then reads the transmitted ones back.
        /// </summary>
        public int TransmitAll()
        {
            int Result = WriteAndActivate();
            if (Result < 0)
                return Result;

            return ForEachMenu(P => P.ReadBackTransmited());
        }

        /// <summary>
        /// Writes only the changed parameters, activates the data and reads them back.
        /// </summary>
        public int TransmitChanged()
        {
            int Result = ForEachMenu(P => P.WriteChanged());
            if (Result < 0)
                return Result;

            Result = ActivateData();
            if (Result < 0)
                return Result;

            return ForEachMenu(P => P.ReadBackTransmited());
        }

        public int WriteAndSave()
        {
            int Result = Write();
            if (Result < 0)
                return Result;

            return StoreEeprom();
        }
        #endregion

        #region Unit family's commands
        private Os32FileWrapper FileWrapper
        {
            get { return mParent == null ? null : mParent.FileWrapper; }
        }

        private int WriteCommand(Func<UnitInfo.UnitFamily, LecomStandard.Code> Code)
        {
            if (FileWrapper == null || FileWrapper.UnitFamily == null)
                return -10000;

            return FileWrapper.Write(Code(FileWrapper.UnitFamily), "1");
        }

        /// <summary>
        /// The command's state as the unit reads it: 1 while it works, 0 when done; negative on an
        /// error.
        /// </summary>
        private int ReadCommand(Func<UnitInfo.UnitFamily, LecomStandard.Code> Code)
        {
            if (FileWrapper == null || FileWrapper.UnitFamily == null)
                return -10000;

            Os32FileWrapper.sResultInt Result = FileWrapper.ReadInt(Code(FileWrapper.UnitFamily));
            return Result.Result > 0 ? Result.Value : Result.Result;
        }

        public int ActivateData()
        {
            return WriteCommand(F => F.Code_Activate_Data);
        }

        public int ReadActivateData()
        {
            return ReadCommand(F => F.Code_Activate_Data);
        }

        public int StoreEeprom()
        {
            return WriteCommand(F => F.Code_Store_Eeprom);
        }

        public int ReadStoreEeprom()
        {
            return ReadCommand(F => F.Code_Store_Eeprom);
        }
        #endregion

        public string GetCvsFormat(string Delimeter)
        {
            string ret = string.Empty;

            foreach (Menu M in mChildren.Values)
                ret += M.Parameters.GetCvsFormat(M.Name, Delimeter);

            return ret;
        }

        #region Safety
        public void UpdateUnitSafetyInformation(SafetyUnitInformationMessage Msg)
        {
            foreach (Menu M in mChildren.Values)
                M.UpdateUnitSafetyInformation(Msg);
        }

        public void UpdateIsSafety(bool IsSafety)
        {
            foreach (Menu M in mChildren.Values)
                M.UpdateIsSafety(IsSafety);
        }
        #endregion

        #region IBinding
        public bool IsBinded
        {
            get
            {
                foreach (Menu M in mChildren.Values)
                {
                    if (M.IsBinded)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// The target binds to the parameter of its code in the first menu that has it.
        /// </summary>
        public bool Bind(IParameterBinderTarget Target)
        {
            foreach (Menu M in mChildren.Values)
            {
                if (M.Bind(Target))
                    return true;
            }
            return false;
        }

        public void Unbind()
        {
            foreach (Menu M in mChildren.Values)
                M.Unbind();
        }
        #endregion
    }
}
