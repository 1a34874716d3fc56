/*
 * Wraps a caller-supplied delegate and status texts as an IBaseOperation. Every constructor
 * funnels into InitData, and the overriding properties return the stored values instead of the
 * type-name defaults from BaseOperation. A stored null is returned as is, so Name, Execute or the
 * texts may be null.
 */
using System;

namespace melleria {
  public class Operation : BaseOperation
  {
    private string _Name;
    private Func<int> _Execute;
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

    public override Func<int> Execute
    {
      get
      {
        return this._Execute;
      }
    }

    /// <summary>
    /// Uses the type name as Name but leaves Execute null and the start, ready and error texts
    /// empty, so Execute must be checked before it is invoked.
    /// </summary>
    public Operation()
    {
      string str = string.Empty;
      this.InitData(this.GetType().Name, null, str, str, str, null);
    }

    public Operation(string Name, Func<int> Execute)
    {
      string str = string.Empty;
      this.InitData(Name, Execute, str, str, str, null);
    }

    public Operation(string Name, Func<int> Execute, string StartInfo, string ReadyInfo, string ErrorInfo)
    {
      string str = string.Empty;
      this.InitData(Name, Execute, StartInfo, ReadyInfo, ErrorInfo, null);
    }

    public Operation(string Name, Func<int> Execute, string StartInfo, string ReadyInfo, string ErrorInfo, object Data)
    {
      this.InitData(Name, Execute, StartInfo, ReadyInfo, ErrorInfo, Data);
    }

    /// <summary>
    /// Overwrites all six fields at once; constructor arguments that were omitted arrive here as
    /// empty strings or as null Data.
    /// </summary>
    private void InitData(string Name, Func<int> Execute, string StartInfo, string ReadyInfo, string ErrorInfo, object Data)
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
  }
}
