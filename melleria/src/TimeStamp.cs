/*
 * Records a start time and an end time and reports their midpoint as the log time, with half the
 * elapsed span as the uncertainty. SetStartTime must come first: it fixes the start, resets the
 * end to it and formats LogTime. SetEndTime then derives logTime, LogTime, LogTimeShort and
 * LogTimeDifference. Value is fixed at construction from the current time.
 */
using System;

namespace melleria {
  public class TimeStamp
  {
    private DateTime _StartTime;
    private DateTime _EndTime;
    private string _LogTime = "";
    private string _LogTimeShort = "";
    private string _LogTimeDifference = "";
    private DateTime _logTime;
    private string _Value = "";
    /// <summary>
    /// In .NET custom formats, z is the UTC offset in hours, and fff or ffffff give three or six
    /// fractional-second digits.
    /// </summary>
    private string _FormatShort = "z-yyyy.MM.dd-HH:mm:ss.fff";
    private string _Format = "z-yyyy.MM.dd-HH:mm:ss.ffffff";
    private string _TimeSpanFormat = "hh:mm:ss.ffffff";
    private DateTime _DateTimeNow;

    public DateTime StartTime
    {
      get
      {
        return this._StartTime;
      }
    }

    public void SetStartTime()
    {
      this._StartTime = DateTime.Now;
      this._EndTime = this._StartTime;
      this._LogTime = this._StartTime.ToString(this._Format);
    }

    public void SetStartTime(DateTime StartTime)
    {
      this._StartTime = StartTime;
      this._EndTime = this._StartTime;
      this._LogTime = this._StartTime.ToString(this._Format);
    }

    public DateTime EndTime
    {
      get
      {
        return this._EndTime;
      }
    }

    public void SetEndTime()
    {
      this._EndTime = DateTime.Now;
      // For example, a start of 10:00:00 and an end of 10:00:02 give a half span of one second, so
      // logTime is 10:00:01 and LogTimeDifference ends with [+/- 00:00:01.000000].
      if (this._StartTime < this._EndTime)
      {
        TimeSpan timeSpan1 = this._EndTime - this._StartTime;
        TimeSpan timeSpan2 = new TimeSpan(timeSpan1.Ticks / 2L);
        this._logTime = this._StartTime + timeSpan2;
        this._LogTime = this._logTime.ToString(this._Format);
        // The colons and the dot are escaped because TimeSpan custom formats accept them as
        // literals only when escaped.
        this._LogTimeDifference = this._LogTime + " [+/- " + timeSpan2.ToString("hh\\:mm\\:ss\\.ffffff") + "]";
        this._LogTimeShort = this._logTime.ToString(this._FormatShort);
      }
      else
      {
        // When the end equals or precedes the start, the end time itself is logged with zero
        // uncertainty, and logTime keeps its previous value.
        this._LogTime = this._EndTime.ToString(this._Format);
        this._LogTimeDifference = this._LogTime + " [+/- 0]";
        this._LogTimeShort = this._EndTime.ToString(this._FormatShort);
      }
    }

    /// <summary>
    /// Same midpoint computation as SetEndTime(), but with a caller-supplied end time.
    /// </summary>
    public void SetEndTime(DateTime EndTime)
    {
      this._EndTime = EndTime;
      if (this._StartTime < this._EndTime)
      {
        TimeSpan timeSpan1 = this._EndTime - this._StartTime;
        TimeSpan timeSpan2 = new TimeSpan(timeSpan1.Ticks / 2L);
        this._logTime = this._StartTime + timeSpan2;
        this._LogTime = this._logTime.ToString(this._Format);
        this._LogTimeDifference = this._LogTime + " [+/- " + timeSpan2.ToString("hh\\:mm\\:ss\\.ffffff") + "]";
        this._LogTimeShort = this._logTime.ToString(this._FormatShort);
      }
      else
      {
        this._LogTime = this._EndTime.ToString(this._Format);
        this._LogTimeDifference = this._LogTime + " [+/- 0]";
        this._LogTimeShort = this._EndTime.ToString(this._FormatShort);
      }
    }

    public DateTime logTime
    {
      get
      {
        return this._logTime;
      }
    }

    public string LogTime
    {
      get
      {
        return this._LogTime;
      }
    }

    public string LogTimeShort
    {
      get
      {
        return this._LogTimeShort;
      }
    }

    public string LogTimeDifference
    {
      get
      {
        return this._LogTimeDifference;
      }
    }

    public string Value
    {
      get
      {
        return this._Value;
      }
    }

    public string FormatShort
    {
      get
      {
        return this._FormatShort;
      }
    }

    public string Format
    {
      get
      {
        return this._Format;
      }
    }

    public string TimeSpanFormat
    {
      get
      {
        return this._TimeSpanFormat;
      }
    }

    public TimeStamp()
    {
      this._DateTimeNow = DateTime.Now;
      this._Value = this._DateTimeNow.ToString(this._Format);
    }
  }
}
