/*
 * Represents a calendar day as a DateTime plus its eight-character yyyyMMdd string. It can be
 * built from today, from year, month and day numbers, or by parsing such a string. Bad input does
 * not throw out of the numeric or string constructors: they fall back to year 1, month 1, day 1
 * and leave IsCorrectInitialized false. Comparison uses only the DateTime.
 */
using System;

namespace melleria.Update
{
    public class TimeStamp : ITimeStamp, IComparable<TimeStamp>
    {
        private string _Format = "yyyyMMdd";
        private DateTime _DateTime;
        private string _Value = "";
        private bool _IsCorrectInitialized = false;


        public string Format { get { return _Format; } }
        public string Value { get { return _Value; } }
        public System.DateTime DateTime { get { return _DateTime; } }
        public bool IsCorrectInitialized { get { return _IsCorrectInitialized; } }

        public TimeStamp()
        {
            // The time of day is dropped, so two stamps made on the same day compare equal.
            _DateTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
            _Value = _DateTime.ToString(_Format);
            _IsCorrectInitialized = true;
        }

        public TimeStamp(int year, int month, int day)
        {
            try
            {
                // new DateTime throws for impossible combinations such as month 13 or day 30 of
                // February, and the catch turns that into the year-1 fallback.
                _DateTime = new DateTime(year, month, day);
                _Value = _DateTime.ToString(_Format);
                _IsCorrectInitialized = true;
            }
            catch(Exception)
            {
                _DateTime = new DateTime(1, 1, 1);
                _Value = _DateTime.ToString(_Format);
            }
        }
        public TimeStamp(string Value)
        {
            // Only the length is checked here; any other length, such as a date written with
            // separators, goes to the fallback branch.
            if (Value.Length == 8) // yyyyMMdd
            {
                int year = -1;
                int month = -1;
                int day = -1;
                // The TryParse results are not used. int.TryParse leaves 0 on a parse failure, and
                // an out-of-range number stays as parsed, so either way the bad value reaches new
                // DateTime, which throws into the catch. For example, month digits "13" give month
                // 13, and the stamp falls back to year 1.
                TryParse(Value.Substring(0, 4), out year, 1, 9999);
                TryParse(Value.Substring(4, 2), out month, 1, 12);
                TryParse(Value.Substring(6, 2), out day, 1, 31);
                try
                {
                    _DateTime = new DateTime(year, month, day);
                    _Value = _DateTime.ToString(_Format);
                    _IsCorrectInitialized = true;
                }
                catch(Exception)
                {
                    _DateTime = new DateTime(1, 1, 1);
                    _Value = _DateTime.ToString(_Format);
                    _IsCorrectInitialized = false;
                }
            }
            else
            {
                _DateTime = new DateTime(1, 1, 1);
                _Value = _DateTime.ToString(_Format);
                _IsCorrectInitialized = false;
            }
        }
        /// <summary>
        /// Target is always assigned by int.TryParse before the range checks, even when this
        /// returns false.
        /// </summary>
        private bool TryParse(string Source, out int Target, int min, int max)
        {
            if (int.TryParse(Source, out Target) == false) return false;
            if (Target < min) return false;
            if (Target > max) return false;
            return true;
        }


        public int CompareTo(TimeStamp other)
        {
            // A null stamp counts as earlier than any stamp.
            if (other == null) return 1;
            return _DateTime.CompareTo(other.DateTime);
        }
    }
}
