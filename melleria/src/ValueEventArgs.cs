/*
 * Event arguments carrying one value of type T, set at construction and read-only afterwards.
 */
using System;

namespace melleria {
  public class ValueEventArgs<T> : EventArgs
  {
    private T _Value;

    public T Value
    {
      get
      {
        return this._Value;
      }
    }

    public ValueEventArgs(T Value)
    {
      this._Value = Value;
    }
  }
}
