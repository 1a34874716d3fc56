/*
 * Parses an eight-character firmware name into a type plus Major and Minor parts, and gives parsed
 * versions equality, hashing and ordering. The constructor runs IsFirmWareName on the name. Only
 * when the name matches a known pattern does it store the name and split its upper-cased form;
 * otherwise every field keeps its empty default. Equals and the == operator compare the split
 * parts. CompareTo and the ordering operators rank by type first, then character by character.
 * Instances expose only getters, so a version never changes after construction.
 */
using System;
using System.Collections.Generic;


namespace melleria.Os32PlugIns
{
    public class FirmWareVersion : IEquatable<FirmWareVersion>, IComparable<FirmWareVersion>
    {
        /// <summary>
        /// CompareTo ranks NoFirmware below IsSpecialVersion and IsSpecialVersion below
        /// IsStandardVersion by explicit cases, not by these numbers.
        /// </summary>
        public enum eFirmWareType:int
        {
            NoFirmware=0,
            IsStandardVersion=1,
            IsSpecialVersion=2

        }

        FirmWareVersion.eFirmWareType _FirmWareType = FirmWareVersion.eFirmWareType.NoFirmware;

        public FirmWareVersion.eFirmWareType FirmWareType
        {
            get { return _FirmWareType; }
        }

        string _Name = "";

        public string Name
        {
            get { return _Name; }
        }

        string _Major = "";

        public string Major
        {
            get { return _Major; }
        }

        string _Minor = "";

        public string Minor
        {
            get { return _Minor; }
        }

        /// <summary>
        /// Stays true until a name passes IsFirmWareName. Equals uses it to reject an empty
        /// argument.
        /// </summary>
        bool _IsEmpty = true;
        public bool IsEmpty
        {
            get { return _IsEmpty; }
        }

        public FirmWareVersion()
        {
        }

        /// <summary>
        /// A name that fails the pattern, including null or empty, leaves the type NoFirmware, Name
        /// empty and IsEmpty true, so ToString then returns "" rather than the passed text. _Name
        /// keeps the caller's casing and any characters past the eighth. Major and Minor are
        /// upper-cased.
        /// </summary>
        public FirmWareVersion(string Name)
        {
            _FirmWareType = IsFirmWareName(Name);
            switch (_FirmWareType)
            {
                case FirmWareVersion.eFirmWareType.IsSpecialVersion:
                    _Name = Name;
                    _IsEmpty = false;
                    // Special names are eight digits: "12345678" gives Major "123456" and Minor
                    // "78".
                    _Major = _Name.Substring(0, 6).ToUpper();
                    _Minor = _Name.Substring(6, 2).ToUpper();
                    break;
                case FirmWareVersion.eFirmWareType.IsStandardVersion:
                    _Name = Name;
                    _IsEmpty = false;
                    // Standard names split after the fifth character: "ab12345c" gives Major
                    // "AB123" and Minor "45C".
                    _Major = _Name.Substring(0, 5).ToUpper();
                    _Minor = _Name.Substring(5, 3).ToUpper();
                    break;
            }
           
        }
        /// <summary>
        /// Only the first eight characters are checked, after upper-casing, so "AB12345C-X" still
        /// counts as standard. Standard is two letters, five digits and a letter. Special is eight
        /// digits. Anything else, including a name shorter than eight characters, is NoFirmware.
        /// </summary>
        public FirmWareVersion.eFirmWareType IsFirmWareName(string Name)
        {
            string s = "";

            if (string.IsNullOrEmpty(Name))
            {
                return FirmWareVersion.eFirmWareType.NoFirmware;
            }

            s = Name.ToUpper();

            // Returning here before the array is built guarantees that chars[0] to chars[7] exist
            // below.
            if (s.Length < 8)
            {
                return FirmWareVersion.eFirmWareType.NoFirmware;
            }
            else if (s.Length > 8)
            {
                s = s.Substring(0, 8);
            }

            char[] chars = s.ToCharArray();

            // The first character picks the branch: a leading letter can only lead to standard, a
            // leading digit only to special.
            if (IsLetter(chars[0]))
            {
                if (!IsLetter(chars[1]))
                {
                    return FirmWareVersion.eFirmWareType.NoFirmware;
                }
                else if (!IsNumber(chars[2]))
                {
                    return FirmWareVersion.eFirmWareType.NoFirmware;
                }
                else if (!IsNumber(chars[3]))
                {
                    return FirmWareVersion.eFirmWareType.NoFirmware;
                }
                else if (!IsNumber(chars[4]))
                {
                    return FirmWareVersion.eFirmWareType.NoFirmware;
                }
                else if (!IsNumber(chars[5]))
                {
                    return FirmWareVersion.eFirmWareType.NoFirmware;
                }
                else if (!IsNumber(chars[6]))
                {
                    return FirmWareVersion.eFirmWareType.NoFirmware;
                }
                else if (!IsLetter(chars[7]))
                {
                    return FirmWareVersion.eFirmWareType.NoFirmware;
                }
                else
                    return FirmWareVersion.eFirmWareType.IsStandardVersion;
            }
            else if (IsNumber(chars[0]))
            {
                if (!IsNumber(chars[1]))
                {
                    return FirmWareVersion.eFirmWareType.NoFirmware;
                }
                else if (!IsNumber(chars[2]))
                {
                    return FirmWareVersion.eFirmWareType.NoFirmware;
                }
                else if (!IsNumber(chars[3]))
                {
                    return FirmWareVersion.eFirmWareType.NoFirmware;
                }
                else if (!IsNumber(chars[4]))
                {
                    return FirmWareVersion.eFirmWareType.NoFirmware;
                }
                else if (!IsNumber(chars[5]))
                {
                    return FirmWareVersion.eFirmWareType.NoFirmware;
                }
                else if (!IsNumber(chars[6]))
                {
                    return FirmWareVersion.eFirmWareType.NoFirmware;
                }
                else if (!IsNumber(chars[7]))
                {
                    return FirmWareVersion.eFirmWareType.NoFirmware;
                }
                else
                    return FirmWareVersion.eFirmWareType.IsSpecialVersion;
            }
            else
            {
                return FirmWareVersion.eFirmWareType.NoFirmware;
            }
        }
        /// <summary>
        /// Hashes the upper-cased Major and Minor, so two names equal by their first eight
        /// characters hash alike.
        /// </summary>
        public override int GetHashCode()
        {

            // Versions built with no name or an invalid name all hash to 0.
            if (string.IsNullOrEmpty(_Name))
            {
                return 0;
            }
            return (_Major + _Minor).GetHashCode();
        }

        /// <summary>
        /// Returns the name as given, with its original casing and full length, not the upper-cased
        /// Major and Minor.
        /// </summary>
        public override string ToString()
        {
            if (string.IsNullOrEmpty(_Name))
            {
                return "";
            }
            return _Name;
        }
        /// <summary>
        /// Accepts only ASCII 'A' to 'Z'. Lowercase input passes only because IsFirmWareName
        /// upper-cases before calling this.
        /// </summary>
        bool IsLetter(char Data)
        {
            if (Data >= 'A' && Data <= 'Z')
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Accepts only ASCII '0' to '9'; other Unicode digits are rejected.
        /// </summary>
        bool IsNumber(char Data)
        {
            if (Data >= '0' && Data <= '9')
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Upper-cases Source and cuts it to at most Length characters; a shorter string comes back
        /// whole. Source must not be null.
        /// </summary>
        string GetCompareFormat(string Source, int Length)
        {
            string s = Source.ToUpper();
            if (s.Length>Length)
            {
                s = s.Remove(Length);
            }

            return s;
        }

        /// <summary>
        /// Any object that is not a FirmWareVersion, including null, is unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            FirmWareVersion other = obj as FirmWareVersion;

            if (other == null)
                return false;

            return Equals(other); 
        }

        /// <summary>
        /// Equality needs this instance to be standard or special and the argument to be non-empty.
        /// It then matches Major and Minor by ordinal comparison. Because both parts were
        /// upper-cased, "ab12345c" equals "AB12345C". An empty version is unequal to every version,
        /// including another empty one and itself. A standard version never matches a special one,
        /// since their Major lengths differ (five against six).
        /// </summary>
        public bool Equals(FirmWareVersion obj)
        {
            if (obj == null)
                return false;

            if (obj.IsEmpty)
                return false;

            switch (_FirmWareType)
            {
                case FirmWareVersion.eFirmWareType.IsSpecialVersion:
                    {
                        if (!_Major.Equals(obj.Major))
                        {
                            return false;
                        }

                        if (!_Minor.Equals(obj.Minor))
                        {
                            return false;
                        }

                        return true;
                    }
                case FirmWareVersion.eFirmWareType.IsStandardVersion:
                    {
                        if (!_Major.Equals(obj.Major))
                        {
                            return false;
                        }

                        if (!_Minor.Equals(obj.Minor))
                        {
                            return false;
                        }

                        return true;
                    }
            }

            return false;
        }

        /// <summary>
        /// A null argument gives 1. Types are ranked first: NoFirmware is below special, and
        /// special is below standard. Two NoFirmware versions compare as 0. Only pairs of the same
        /// type go on to a character comparison. The result carries a sign but is not always -1 or
        /// 1, because the helpers return raw character differences.
        /// </summary>
        public int CompareTo(FirmWareVersion value)
        {
            int Result = 0;

            if (value == null)
            {
                Result = 1;
                return Result;
            }

            switch (_FirmWareType)
            {
                case FirmWareVersion.eFirmWareType.IsStandardVersion:
                    {
                        switch (value.FirmWareType)
                        {
                            case FirmWareVersion.eFirmWareType.IsSpecialVersion:
                                Result = 1;
                                break;
                            case FirmWareVersion.eFirmWareType.IsStandardVersion:
                                Result = CompareStandardVersion(value);
                                break;

                            default:
                                Result = 1;
                                break;
                        }

                    }
                    break;
                case FirmWareVersion.eFirmWareType.IsSpecialVersion:
                    {
                        switch (value.FirmWareType)
                        {
                            case FirmWareVersion.eFirmWareType.IsSpecialVersion:
                                Result = CompareSpecialVersion(value);
                                break;
                            case FirmWareVersion.eFirmWareType.IsStandardVersion:
                                Result = -1;
                                break;

                            default:
                                Result = 1;
                                break;
                        }

                    }
                    break;
                default:
                    {
                        switch (value.FirmWareType)
                        {
                            case FirmWareVersion.eFirmWareType.IsSpecialVersion:
                                Result = -1;
                                break;
                            case FirmWareVersion.eFirmWareType.IsStandardVersion:
                                Result = -1;
                                break;

                            default:
                                Result = 0;
                                break;
                        }

                    }
                    break;
            }


            return Result;
        }


        /// <summary>
        /// Walks the five Major characters, then the three Minor characters, and returns the first
        /// nonzero difference. Example: "AB12345C" against "AB12445C" stops at Major index 4 with
        /// '3' - '4' = -1. Both versions must be standard so that Major and Minor have these
        /// lengths.
        /// </summary>
        int CompareStandardVersion(FirmWareVersion value)
        {
            int Result = 0;

            char[] chars1 = _Major.ToCharArray();
            char[] chars2 = value.Major.ToCharArray();

            if ((Result = CompareLetter(chars1[0], chars2[0], false)) != 0)
            {
                return Result;
            }
            if ((Result = CompareLetter(chars1[1], chars2[1], false)) != 0)
            {
                return Result;
            }
            if ((Result = CompareLetter(chars1[2], chars2[2], false)) != 0)
            {
                return Result;
            }
            if ((Result = CompareLetter(chars1[3], chars2[3], false)) != 0)
            {
                return Result;
            }
            if ((Result = CompareLetter(chars1[4], chars2[4], false)) != 0)
            {
                return Result;
            }

             chars1 = _Minor.ToCharArray();
             chars2 = value.Minor.ToCharArray();

            if ((Result = CompareLetter(chars1[0], chars2[0], false)) != 0)
            {
                return Result;
            }
            if ((Result = CompareLetter(chars1[1], chars2[1], false)) != 0)
            {
                return Result;
            }

            if ((Result = CompareLetter(chars1[2], chars2[2], false)) != 0)
            {
                return Result;
            }

            return Result;
        }

        /// <summary>
        /// Compares the first eight characters of the names as given. For special versions these
        /// are all digits, so casing cannot matter, and any characters after the eighth are
        /// ignored. Example: "12345678" against "12345670" returns '8' - '0' = 8.
        /// </summary>
        int CompareSpecialVersion(FirmWareVersion value)
        {
            int Result = 0;

            char[] chars1 = _Name.ToCharArray();
            char[] chars2 = value.Name.ToCharArray();


            for (int i = 0; i < 8; i++)
            {
                if ((Result = CompareLetter(chars1[i], chars2[i], false)) != 0)
                {
                    return Result;
                }
            }
            return Result;
        }
        /// <summary>
        /// Returns the difference of the two characters, negated when Reverse is true. Every call
        /// in this class passes false.
        /// </summary>
        int CompareLetter(char v1,char v2,bool Reverse)
        {
            int Result = 0;

            if (Reverse)
            {
                Result = v2 - v1;
            }
            else
            {
                Result = v1 - v2;
            }

            return Result;
        }

        /// <summary>
        /// Two null references are equal, and a null left side against a non-null right side is
        /// unequal. Otherwise the result is Equals, so two empty versions are never ==.
        /// </summary>
        public static bool operator ==(FirmWareVersion v1, FirmWareVersion v2)
        {
            if (((object)v1) == null)
            {
                return ((object)v2) == null;
            }

            return v1.Equals(v2);
        }
        public static bool operator !=(FirmWareVersion v1, FirmWareVersion v2)
        {
            return !(v1 == v2);
        }

        /// <summary>
        /// A null left side throws ArgumentNullException. A null right side gives false, since
        /// CompareTo(null) is 1.
        /// </summary>
        public static bool operator <(FirmWareVersion v1, FirmWareVersion v2)
        {
            if (((object)v1) == null) throw new ArgumentNullException("v1");
            return v1.CompareTo(v2) < 0;
        }
        /// <summary>
        /// Swaps the operands into &lt;, so here it is a null right side that throws.
        /// </summary>
        public static bool operator >(FirmWareVersion v1, FirmWareVersion v2)
        {
            return v2 < v1;
        }

        /// <summary>
        /// Follows the same null rules as &lt;. It is also true when CompareTo returns 0, for
        /// example between two NoFirmware versions.
        /// </summary>
        public static bool operator <=(FirmWareVersion v1, FirmWareVersion v2)
        {
            if (((object)v1) == null) throw new ArgumentNullException("v1");
            return v1.CompareTo(v2) <= 0;
        }

        /// <summary>
        /// Swaps the operands into &lt;=, so a null right side throws.
        /// </summary>
        public static bool operator >=(FirmWareVersion v1, FirmWareVersion v2)
        {
            return v2 <= v1;
        }

    }
}
