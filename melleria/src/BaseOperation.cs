/*
 * Supplies default behaviour for the IBaseOperation contract, deriving every text property from
 * the runtime type name, so subclasses override only what they store.
 */
using System;

namespace melleria {
  public abstract class BaseOperation : IBaseOperation
  {
    public virtual string Name
    {
      get
      {
        return this.GetType().Name;
      }
    }

    public virtual string Test()
    {
      return this.GetType().Name;
    }

    /// <summary>
    /// Returns a new delegate to TestExecute on each get, so invoking it yields 1 unless a subclass
    /// overrides this property.
    /// </summary>
    public virtual Func<int> Execute
    {
      get
      {
        return new Func<int>(this.TestExecute);
      }
    }

    private int TestExecute()
    {
      return 1;
    }

    public virtual string StartInfo
    {
      get
      {
        return this.GetType().Name + " Start";
      }
    }

    public virtual string ReadyInfo
    {
      get
      {
        return this.GetType().Name + " Ready";
      }
    }

    public virtual string ErrorInfo
    {
      get
      {
        return this.GetType().Name + " Error";
      }
    }

    public virtual object Data
    {
      get
      {
        return null;
      }
    }

    public virtual bool CanUpdateUserInformation
    {
      get
      {
        return false;
      }
    }
  }
}
