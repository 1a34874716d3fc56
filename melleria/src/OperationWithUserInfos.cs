/*
 * Variant of Operation whose work delegate takes a string and a string callback and returns an
 * int. It uses the same constructor chain through InitData and the same stored status texts.
 */
using System;

namespace melleria {
  public class OperationWithUserInfos : BaseOperation
  {
    private string _Name;
    private Func<string, Action<string>, int> _Execute;
    private object _Data = null;
    private string _StartInfo;
    private string _ReadyInfo;
    private string _ErrorInfo;

    public override string Name
    {
      get
      {
        return this._Name;
      }
    }

    /// <summary>
    /// Declared without override, so it hides BaseOperation.Execute instead of replacing it:
    /// through IBaseOperation or BaseOperation, Execute still yields the base delegate that returns
    /// 1. This three-parameter delegate is reachable only through a reference typed as
    /// OperationWithUserInfos.
    /// </summary>
    public Func<string, Action<string>, int> Execute
    {
      get
      {
        return this._Execute;
      }
    }

    /// <summary>
    /// Name defaults to the type name; Execute stays null and all texts are empty.
    /// </summary>
    public OperationWithUserInfos()
    {
      string str = string.Empty;
      this.InitData(this.GetType().Name, null, str, str, str, null);
    }

    public OperationWithUserInfos(string Name, Func<string, Action<string>, int> Execute)
    {
      string str = string.Empty;
      this.InitData(Name, Execute, str, str, str, null);
    }

    public OperationWithUserInfos(string Name, Func<string, Action<string>, int> Execute, string StartInfo, string ReadyInfo, string ErrorInfo)
    {
      string str = string.Empty;
      this.InitData(Name, Execute, StartInfo, ReadyInfo, ErrorInfo, null);
    }

    public OperationWithUserInfos(string Name, Func<string, Action<string>, int> Execute, string StartInfo, string ReadyInfo, string ErrorInfo, object Data)
    {
      this.InitData(Name, Execute, StartInfo, ReadyInfo, ErrorInfo, Data);
    }

    private void InitData(string Name, Func<string, Action<string>, int> Execute, string StartInfo, string ReadyInfo, string ErrorInfo, object Data)
    {
      this._Name = Name;
      this._Execute = Execute;
      this._StartInfo = StartInfo;
      this._ReadyInfo = ReadyInfo;
      this._ErrorInfo = ErrorInfo;
      this._Data = Data;
    }

    public override string StartInfo
    {
      get
      {
        return this._StartInfo;
      }
    }

    public override string ReadyInfo
    {
      get
      {
        return this._ReadyInfo;
      }
    }

    public override string ErrorInfo
    {
      get
      {
        return this._ErrorInfo;
      }
    }

    public override object Data
    {
      get
      {
        return this._Data;
      }
    }

    /// <summary>
    /// Returns true where BaseOperation returns false, which marks this as the operation type that
    /// carries the callback-taking delegate.
    /// </summary>
    public override bool CanUpdateUserInformation
    {
      get
      {
        return true;
      }
    }
  }
}
