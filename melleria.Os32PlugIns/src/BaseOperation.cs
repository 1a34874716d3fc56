/*
 * Defines operations as objects that carry a name, a work delegate, three message texts and an
 * optional data object. BaseOperation derives every default from the runtime type name, so a
 * subclass with no overrides reports its class name and a delegate that returns 1. Operation and
 * OperationWithUserInfos replace those defaults with values fixed once in their constructors,
 * through a private InitData that each of their constructors calls. The two subclasses differ in
 * the shape of their delegate and in CanUpdateUserInformation.
 */
using System;

namespace melleria.Os32PlugIns
{
    //--------------------------------------------------------
    public abstract class BaseOperation : IBaseOperation
    {
        //  base implementation
        public virtual String Name { get { return this.GetType().Name; } }

        public virtual String Test() { return this.GetType().Name; }

        /// <summary>
        /// The default delegate is bound to TestExecute, so invoking it returns 1 and does nothing
        /// else.
        /// </summary>
        public virtual Func<Int32> Execute { get { return TestExecute; } }

        private Int32 TestExecute() { return 1; }

        /// <summary>
        /// GetType() yields the runtime type, so a subclass named Foo reports "Foo Start" here,
        /// "Foo Ready" and "Foo Error" below.
        /// </summary>
        public virtual String StartInfo { get { return this.GetType().Name + " Start"; } }

        public virtual String ReadyInfo { get { return this.GetType().Name + " Ready"; } }

        public virtual String ErrorInfo { get { return this.GetType().Name + " Error"; } }

        /// <summary>
        /// Null by default; both subclasses return the object passed to their constructor instead.
        /// </summary>
        public virtual Object Data { get { return null; } }

        public virtual bool CanUpdateUserInformation { get { return false; } }


    }

    //--------------------------------------------------------
    public class Operation : BaseOperation
    {
        /// <summary>
        /// Returns whatever name the constructor stored; no constructor checks it, so it can be
        /// null or empty.
        /// </summary>
        public override string Name
        {
            get
            {
                return this._Name;
            }
        }

        public override Func<Int32> Execute
        {
            get
            {
                return this._Execute;
            }

        }

        Object _Data = null;

        String _Name;
        Func<Int32> _Execute;
        String _StartInfo;
        String _ReadyInfo;
        String _ErrorInfo;

        /// <summary>
        /// Name becomes the type name, Execute stays null and the three texts are empty, so unlike
        /// the base class no " Start", " Ready" or " Error" suffix appears.
        /// </summary>
        public Operation()
        {
            String s = String.Empty;
            this.InitData(this.GetType().Name, null, s, s, s, null);
        }

        public Operation(String Name, Func<Int32> Execute)
        {
            String s = String.Empty;
            this.InitData(Name, Execute, s, s, s, null);
        }

        public Operation(String Name, Func<Int32> Execute, String StartInfo, String ReadyInfo, String ErrorInfo)
        {
            String s = String.Empty;
            this.InitData(Name, Execute, StartInfo, ReadyInfo, ErrorInfo, null);
        }
        public Operation(String Name, Func<Int32> Execute, String StartInfo, String ReadyInfo, String ErrorInfo, Object Data)
        {
            this.InitData(Name, Execute, StartInfo, ReadyInfo, ErrorInfo, Data);
        }

        /// <summary>
        /// This is where every constructor assigns the fields, and nothing writes them afterwards,
        /// so an Operation keeps these values for its lifetime.
        /// </summary>
        private void InitData(string Name, Func<Int32> Execute, String StartInfo, String ReadyInfo, String ErrorInfo, Object Data)
        {
            _Name = Name;
            _Execute = Execute;
            this._StartInfo = StartInfo;
            this._ReadyInfo = ReadyInfo;
            this._ErrorInfo = ErrorInfo;
            this._Data = Data;
        }


        public override String StartInfo
        {
            get { return this._StartInfo; }
        }

        public override String ReadyInfo
        {
            get { return this._ReadyInfo; }
        }

        public override String ErrorInfo
        {
            get { return this._ErrorInfo; }
        }

        public override object Data { get { return this._Data; } }


    }

    //--------------------------------------------------------
    public class OperationWithUserInfos : BaseOperation
    {
        public override string Name
        {
            get
            {
                return this._Name;
            }
        }

        /// <summary>
        /// This property is not an override. Through a BaseOperation reference, callers get the
        /// inherited parameterless delegate that returns 1, and only a reference typed as
        /// OperationWithUserInfos reaches the stored three-parameter delegate.
        /// </summary>
        public Func<String, Action<String>, Int32> Execute
        {
            get
            {
                return this._Execute;
            }

        }

        Object _Data = null;

        String _Name;
        Func<String, Action<string>, int> _Execute;
        String _StartInfo;
        String _ReadyInfo;
        String _ErrorInfo;

        public OperationWithUserInfos()
        {
            String s = String.Empty;
            this.InitData(this.GetType().Name, null, s, s, s, null);
        }

        public OperationWithUserInfos(String Name, Func<String, Action<String>, Int32> Execute)
        {
            String s = String.Empty;
            this.InitData(Name, Execute, s, s, s, null);
        }

        public OperationWithUserInfos(String Name, Func<String, Action<String>, Int32> Execute, String StartInfo, String ReadyInfo, String ErrorInfo)
        {
            String s = String.Empty;
            this.InitData(Name, Execute, StartInfo, ReadyInfo, ErrorInfo, null);
        }
        public OperationWithUserInfos(String Name, Func<String, Action<String>, Int32> Execute, String StartInfo, String ReadyInfo, String ErrorInfo, Object Data)
        {
            this.InitData(Name, Execute, StartInfo, ReadyInfo, ErrorInfo, Data);
        }

        private void InitData(string Name, Func<String, Action<String>, Int32> Execute, String StartInfo, String ReadyInfo, String ErrorInfo, Object Data)
        {
            this._Name = Name;
            this._Execute = Execute;
            this._StartInfo = StartInfo;
            this._ReadyInfo = ReadyInfo;
            this._ErrorInfo = ErrorInfo;
            this._Data = Data;
        }


        public override String StartInfo
        {
            get { return this._StartInfo; }
        }

        public override String ReadyInfo
        {
            get { return this._ReadyInfo; }
        }

        public override String ErrorInfo
        {
            get { return this._ErrorInfo; }
        }

        public override object Data { get { return this._Data; } }

        /// <summary>
        /// Returns true where the base returns false, so code holding a BaseOperation can tell this
        /// variant apart without a type check.
        /// </summary>
        public override bool CanUpdateUserInformation { get { return true; } }
    }
}
