/*
 * Turns an integer variable value into display text according to a chosen bit width, signedness
 * and radix, and saves or restores those three settings as attributes of an XML element. Convert
 * first narrows the value to its low 8 or 16 bits for the smaller widths, then the matching
 * InterConvert overload picks binary, hex or decimal, where only decimal depends on the sign
 * setting. Only a DisplayFormat change raises the IsChanged flag, and both LoadXml and GetXml
 * clear it, so the flag tracks format edits since the last load or save.
 */
using System;
using System.Linq;
using System.Xml;

namespace melleria.Os32PlugIns.Monitor
{
  public class VariableFormat : IEquatable<VariableFormat>
  {
    #region public enums

    /// <summary>
    /// The numeric values equal the bit widths, though Convert switches on the members rather than
    /// using these numbers.
    /// </summary>
    public enum eVariableSize { c8Bit = 8, c16Bit = 16, c32Bit = 32 }
    public enum eVariableSign { No = -1, Yes = 1 }
    public enum eVariableDisplayFormat { Binary = 1, Decimal = 2, Hex = 3 }
    #endregion

    #region private

    private eVariableSize mSize;
    private eVariableSign mSign;
    private eVariableDisplayFormat mDisplayFormat;
    #endregion

    #region public Properties
    public eVariableSize Size
    {
      get { return mSize; }
      set
      {
        mSize = value;
      }
    }

    public eVariableSign Sign
    {
      get { return mSign; }
      set
      {
        mSign = value;
      }
    }

    public eVariableDisplayFormat DisplayFormat
    {
      get { return mDisplayFormat; }
      set
      {
        // Assigning the value already held leaves IsChanged untouched; only a real change sets it.
        if (!mDisplayFormat.Equals(value))
        {
          _IsChanged = true;
          mDisplayFormat = value;
        }
      }
    }

    private bool _IsChanged = false;
    public bool IsChanged
    {
      get { return _IsChanged; }
    }
    #endregion
    #region Konstruktor

    public VariableFormat()
    {
      // A new instance shows full 32-bit signed decimal, the same settings SetStandardValues
      // restores.
      mSize = eVariableSize.c32Bit;
      mSign = eVariableSign.Yes;
      mDisplayFormat = eVariableDisplayFormat.Decimal;
    }
    #endregion
    #region public Funktion

    #region Convert
    public string Convert(int Value)
    {
      string Ergebnis = "";
      switch (mSize)
      {
        case eVariableSize.c8Bit:
          // Masking keeps only the low byte, so a negative input shows as its two's complement
          // byte: FF in hex, 11111111 in binary. Decimal follows Sign: -1 if signed, 255 if
          // unsigned.
          Ergebnis = InterConvert((byte)(Value & 0xff));
          break;
        case eVariableSize.c16Bit:
          // Casting to char keeps the low 16 bits as an unsigned value, so -1 shows as FFFF in
          // hex; decimal follows Sign: -1 if signed, 65535 if unsigned.
          Ergebnis = InterConvert((char)(Value & 0xffff));
          break;
        // Any size other than 8 or 16 bits, c32Bit included, passes the full int on unchanged.
        default:
          Ergebnis = InterConvert(Value);
          break;
      }
      return Ergebnis;
    }

    private string InterConvert(byte Value)
    {
      string Ergebnis = "";
      switch (mDisplayFormat)
      {
        case eVariableDisplayFormat.Binary:
          Ergebnis = GetBin(Value);
          break;
        case eVariableDisplayFormat.Hex:
          Ergebnis = GetHex(Value);
          break;
        default:
          // Signed reinterprets the byte through sbyte, so 0x80 prints as -128, while unsigned
          // prints 128.
          int InnerValue = mSign == eVariableSign.Yes ? (int)unchecked((sbyte)Value) : (int)Value;
          Ergebnis = InnerValue.ToString();
          break;
      }
      return Ergebnis;
    }

    string InterConvert(char Value)
    {
      string Ergebnis = "";
      switch (mDisplayFormat)
      {
        case eVariableDisplayFormat.Binary:
          Ergebnis = GetBin(Value);
          break;
        case eVariableDisplayFormat.Hex:
          Ergebnis = GetHex(Value);
          break;
        default:
          // Signed reinterprets the 16 bits through Int16, so 0x8000 prints as -32768, while
          // unsigned prints 32768.
          int InnerValue = mSign == eVariableSign.Yes ? (int)unchecked((Int16)Value) : (int)Value;
          Ergebnis = InnerValue.ToString();
          break;
      }
      return Ergebnis;
    }

    string InterConvert(int Value)
    {
      string Ergebnis = "";
      switch (mDisplayFormat)
      {
        case eVariableDisplayFormat.Binary:
          Ergebnis = GetBin(Value);
          break;
        case eVariableDisplayFormat.Hex:
          Ergebnis = GetHex(Value);
          break;
        default:
          // Unsigned reinterprets the bit pattern as UInt32, so -1 prints as 4294967295.
          Ergebnis = mSign == eVariableSign.Yes ? Value.ToString() : unchecked((UInt32)Value).ToString();
          break;
      }
      return Ergebnis;
    }

    private string GetBin(byte Value)
    {
      string InnerErgebnis = "";
      UInt32 Value1 = Value;
      UInt32 Ziffer = 0;
      // Each pass takes the lowest bit and inserts it at the front, giving exactly eight digits
      // with leading zeros kept; 5 gives 00000101.
      for (int I = 0; I < 8; I++)
      {
        Ziffer = Value1 % 2;
        Value1 = Value1 / 2;
        if (Ziffer == 0) InnerErgebnis = InnerErgebnis.Insert(0, "0"); else InnerErgebnis = InnerErgebnis.Insert(0, "1");
      }
      return InnerErgebnis;
    }

    private string GetBin(char Value)
    {
      string InnerErgebnis = "";
      UInt32 Value1 = Value;
      UInt32 Ziffer = 0;
      // Sixteen passes give a fixed 16-digit string with no grouping spaces, unlike the 32-bit
      // form.
      for (int I = 0; I < 16; I++)
      {
        Ziffer = Value1 % 2;
        Value1 = Value1 / 2;
        if (Ziffer == 0) InnerErgebnis = InnerErgebnis.Insert(0, "0"); else InnerErgebnis = InnerErgebnis.Insert(0, "1");
      }
      return InnerErgebnis;
    }
    private string GetBin(int Value)
    {
      string InnerErgebnis = "";
      // The cast keeps the bit pattern of negative values, so -1 yields thirty-two ones.
      UInt32 Value1 = (UInt32)Value;
      UInt32 Ziffer = 0;
      for (int I = 0; I < 32; I++)
      {
        // A space is prepended before the 9th, 17th and 25th digit, grouping the digits by byte;
        // 256 gives 00000000 00000000 00000001 00000000, 35 characters in all.
        switch (I)
        {
          case 8:
            InnerErgebnis = InnerErgebnis.Insert(0, " ");
            break;
          case 16:
            InnerErgebnis = InnerErgebnis.Insert(0, " ");
            break;
          case 24:
            InnerErgebnis = InnerErgebnis.Insert(0, " ");
            break;
        }
        Ziffer = Value1 % 2;
        Value1 = Value1 / 2;

        if (Ziffer == 0) InnerErgebnis = InnerErgebnis.Insert(0, "0"); else InnerErgebnis = InnerErgebnis.Insert(0, "1");
      }
      return InnerErgebnis;
    }
    private string GetHex(byte Value)
    {
      return Value.ToString("X2");
    }
    private string GetHex(char Value)
    {
      // Hex formatting of an Int16 uses its 16-bit two's complement, so a char of 0xFFFF still
      // prints as FFFF in four digits.
      return ((Int16)Value).ToString("X4");
    }
    private string GetHex(int Value)
    {
      // Negative values print as eight hex digits of their two's complement; -1 gives FFFFFFFF.
      return Value.ToString("X8");
    }
    #endregion
    #region XML-Funktionen
    public bool LoadXml(XmlNode XmlRoot)
    {
      if (XmlRoot == null)
        return false;
      // The flag is cleared before the attributes are checked, so it is reset even when nothing
      // gets loaded.
      _IsChanged = false;
      // These locals shadow the fields of the same names, which is why the assignments below go
      // through this.
      string mSize = string.Empty, mSign = string.Empty, mDisplayFormat = string.Empty;
      foreach (XmlAttribute Attr in XmlRoot.Attributes)
      {
        switch (Attr.Name)
        {
          case "Size":
            mSize = Attr.InnerText;
            break;
          case "Sign":
            mSign = Attr.InnerText;
            break;
          case "DisplayFormat":
            mDisplayFormat = Attr.InnerText;
            break;
        }
      }

      // All three attributes must be present with non-empty text; otherwise the current settings
      // stay as they were and false is returned.
      if (mSize != string.Empty && mSign != string.Empty && mDisplayFormat != string.Empty)
      {
        switch (mSize)
        {
          case "c8Bit":
            this.mSize = eVariableSize.c8Bit;
            break;
          case "c16Bit":
            this.mSize = eVariableSize.c16Bit;
            break;
          // Any other size text becomes c32Bit; the sign and format switches below likewise fall
          // back to Yes and Decimal, so unknown text never fails the load.
          default:
            this.mSize = eVariableSize.c32Bit;
            break;
        }
        switch (mSign)
        {
          case "No":
            this.mSign = eVariableSign.No;
            break;
          default:
            this.mSign = eVariableSign.Yes;
            break;
        }
        switch (mDisplayFormat)
        {
          case "Binary":
            this.mDisplayFormat = eVariableDisplayFormat.Binary;
            break;
          case "Hex":
            this.mDisplayFormat = eVariableDisplayFormat.Hex;
            break;
          default:
            this.mDisplayFormat = eVariableDisplayFormat.Decimal;
            break;
        }
        return true;
      }
      else
        return false;
    }

    public XmlNode GetXml(XmlDocument XmlDoc)
    {
      if (XmlDoc == null)
        return null;
      // Producing the node clears IsChanged, even though the caller still has to insert the
      // returned element into the document.
      _IsChanged = false;
      XmlNode Result = XmlDoc.CreateElement("VariableFormat");
      // The enum member names are written, and they are exactly the strings LoadXml matches, so a
      // saved element loads back to the same settings.
      Result.Attributes.Append(ErzeugeXmlAttribute(XmlDoc, "Size", mSize.ToString()));
      Result.Attributes.Append(ErzeugeXmlAttribute(XmlDoc, "Sign", mSign.ToString()));
      Result.Attributes.Append(ErzeugeXmlAttribute(XmlDoc, "DisplayFormat", mDisplayFormat.ToString()));

      return Result;
    }

    XmlAttribute ErzeugeXmlAttribute(XmlDocument XmlDoc, string Name, string Value)
    {
      XmlAttribute Result = XmlDoc.CreateAttribute(Name);
      Result.InnerText = Value;
      return Result;
    }

    XmlNode ErzeugeXmlNode(XmlDocument XmlDoc, string Name, string Value)
    {
      XmlNode Result = XmlDoc.CreateElement(Name);
      Result.InnerText = Value;
      return Result;
    }
    /// <summary>
    /// Setzt alle Variablen-Werte auf deren Defaultwerte
    /// </summary>
    public void SetStandardValues()
    {
      // Unlike LoadXml and GetXml, this reset leaves IsChanged as it was.
      mSize = eVariableSize.c32Bit;
      mSign = eVariableSign.Yes;
      mDisplayFormat = eVariableDisplayFormat.Decimal;
    }
    #endregion

    public override string ToString()
    {
      // The default settings give c32Bit;Yes;Decimal.
      string Result = mSize.ToString() + ";" + mSign.ToString() + ";" + mDisplayFormat.ToString();
      return Result;
    }
    #region IEquatable<VariableFormat> Members

    public bool Equals(VariableFormat other)
    {
      // Only the three settings are compared; IsChanged plays no part in equality.
      if (this.mSize != other.Size)
        return false;
      if (this.mSign != other.Sign)
        return false;
      if (this.mDisplayFormat != other.DisplayFormat)
        return false;

      return true;
    }

    #endregion
    #endregion
  }
}
