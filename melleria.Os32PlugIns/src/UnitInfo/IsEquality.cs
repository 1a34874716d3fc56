using System;
using System.Collections.Generic;
using System.Globalization;

namespace melleria.Os32PlugIns.UnitInfo
{
    /// <summary>
    /// Two texts are the same when they are equal without the surrounding blanks.
    /// </summary>
    public class IsEqualityStandard : IEqualityComparer<string>
    {
        public virtual bool Equals(string x, string y)
        {
            return (x ?? "").Trim() == (y ?? "").Trim();
        }

        public int GetHashCode(string obj)
        {
            return (obj ?? "").Trim().GetHashCode();
        }
    }

    /// <summary>
    /// Two numbers are the same when their values are ("07" and "7").
    /// </summary>
    public class IsEqualityInteger : IsEqualityStandard
    {
        public override bool Equals(string x, string y)
        {
            long X, Y;
            if (long.TryParse(x, out X) && long.TryParse(y, out Y))
                return X == Y;
            return base.Equals(x, y);
        }
    }

    /// <summary>
    /// Two hex numbers are the same when their values are ("00FF" and "ff").
    /// </summary>
    public class IsEqualityHex : IsEqualityStandard
    {
        public override bool Equals(string x, string y)
        {
            long X, Y;
            if (long.TryParse((x ?? "").Trim(), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out X)
                && long.TryParse((y ?? "").Trim(), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out Y))
                return X == Y;
            return base.Equals(x, y);
        }
    }

    /// <summary>
    /// Two units are of the same type when the first five characters (code 98) are, in any case.
    /// </summary>
    public class IsEqualityUnitFamily : IsEqualityStandard
    {
        public override bool Equals(string x, string y)
        {
            return string.Equals(UnitType(x), UnitType(y), StringComparison.OrdinalIgnoreCase);
        }

        private static string UnitType(string Value)
        {
            Value = (Value ?? "").Trim();
            return Value.Length > 5 ? Value.Remove(5) : Value;
        }
    }

    /// <summary>
    /// Two firmware names are the same in any case.
    /// </summary>
    public class IsEqualityFirmware : IsEqualityStandard
    {
        public override bool Equals(string x, string y)
        {
            return string.Equals((x ?? "").Trim(), (y ?? "").Trim(), StringComparison.OrdinalIgnoreCase);
        }
    }

    /// <summary>
    /// The safety code (94) of a safety unit holds a number other than 0.
    /// </summary>
    public class IsSafetyFirmware
    {
        public bool Equals(string Value)
        {
            int Flag;
            return int.TryParse(Value, out Flag) && Flag != 0;
        }
    }
}
