/*
 * Converts serial-port settings between text, such as the baud rate "9600" or the frame format
 * "8None1", and small integer indices, in both directions. PcToOs32 turns a string into its index
 * and returns -1 for any string it does not list. Os32ToPc turns an index back into the same
 * string and returns an empty string for any index it does not list. The two classes hold the same
 * pairs, so every listed value survives a round trip unchanged. Translator creates one instance of
 * each converter when it is built and exposes them with a name.
 */
using System.Resources;
using System.Windows.Forms;
using PlugIn;
using ExternalTools;


namespace melleria.Os32PlugIns
{
  /// <summary>
  /// PC to OS32 converter
  /// Example: Baud 9600: OS32 = 0; PC = 9600.   
  /// </summary>
  public class PcToOs32
  {
    /// <summary>
    /// Set once in the constructor from the runtime type, so a derived class reports its own type
    /// name.
    /// </summary>
    string mName;
    public string Name { get { return mName; } }

    public PcToOs32()
    {
      mName = GetType().Name;
    }
    /// <summary>
    /// Matches the whole string exactly and with case, so "9600 " or "9600bps" gives -1, and null
    /// falls to the default case. Indices do not follow rate order: "600" is 4, while "19200" and
    /// "38400" come after it as 5 and 6.
    /// </summary>
    public int Baud(string Data)//this function is supposed to hand over the index of serial baud
    {
      
      int retVal;
      switch (Data)
      {

        case "9600":
          retVal = 0;
          break;

        case "4800":
          retVal = 1;
          break;
        case "2400":
          retVal = 2;
          break;
        case "1200":
          retVal = 3;
          break;
        case "600":
          retVal = 4;
          break;
        case "19200":
          retVal = 5;
          break;
        case "38400":
          retVal = 6;
          break;
        default:
          retVal = -1;
          break;     
      }
      return retVal;
    }




    /// <summary>
    /// Only these ten strings are recognised, each matched exactly. A combination that is not
    /// listed, such as "8Even2", returns -1.
    /// </summary>
    public int SerialSettings(string Data)
    {
      int retVal;
      switch (Data)
      {
        case "7Even1":
          retVal = 0;
          break;
        case "7Even2":
          retVal = 1;
          break;
        case "7Odd1":
          retVal = 2;
          break;
        case "7Odd2":
          retVal = 3;
          break;
        case "7None1":
          retVal = 4;
          break;
        case "7None2":
          retVal = 5;
          break;
        case "8Even1":
          retVal = 6;
          break;
        case "8Odd1":
          retVal = 7;
          break;
        case "8None1":
          retVal = 8;
          break;
        case "8None2":
          retVal = 9;
          break;
        default:
          retVal = -1;
          break;
      }
      return retVal;
    }

  }

  public class Os32ToPc
  {
    string mName;
    public string Name { get { return mName; } }

    public Os32ToPc()
    {
      mName = GetType().Name;
    }
    /// <summary>
    /// Inverse of PcToOs32.Baud. An index outside 0 to 6, including the -1 that PcToOs32 returns,
    /// yields string.Empty. For example, "57600" goes to -1 and comes back as "".
    /// </summary>
    public string Baud(int Data)
    {
      string retVal = string.Empty;
      switch (Data)
      {
        case 0:
          retVal = "9600";
          break;
        case 1:
          retVal = "4800";
          break;
        case 2:
          retVal = "2400";
          break;
        case 3:
          retVal = "1200";
          break;
        case 4:
          retVal = "600";
          break;
        case 5:
          retVal = "19200";
          break;
        case 6:
          retVal = "38400";
          break;
      }
      return retVal;
    }


    /// <summary>
    /// Inverse of PcToOs32.SerialSettings for indices 0 to 9. Any other index, including -1, yields
    /// string.Empty.
    /// </summary>
    public string SerialSettings(int Data)
    {
      string retVal = string.Empty;
      switch (Data)
      {
        case 0:
          retVal = "7Even1";
          break;
        case 1:
          retVal = "7Even2";
          break;
        case 2:
          retVal = "7Odd1";
          break;
        case 3:
          retVal = "7Odd2";
          break;
        case 4:
          retVal = "7None1";
          break;
        case 5:
          retVal = "7None2";
          break;
        case 6:
          retVal = "8Even1";
          break;
        case 7:
          retVal = "8Odd1";
          break;
        case 8:
          retVal = "8None1";
          break;
        case 9:
          retVal = "8None2";
          break;
      }
      return retVal;
    }

  }

  public class Translator
  {
    string mName;
    public string Name { get { return mName; } }

    /// <summary>
    /// Created by the field initializer, so the property is never null and always returns the same
    /// instance.
    /// </summary>
    PcToOs32 mPcToOs32 = new PcToOs32();
    public PcToOs32 PcToOs32 { get { return mPcToOs32; } }
    

    Os32ToPc mOs32ToPc = new Os32ToPc();
    public Os32ToPc Os32ToPc { get { return mOs32ToPc; } }
    


    /// <summary>
    /// Both constructors set the name through InitData; this one uses the runtime type name.
    /// </summary>
    public Translator()
    {
      InitData(GetType().Name);
    }
    public Translator(string Name)
    {
      InitData(Name);
    }

    private void InitData(string Name)
    {
      mName = Name;
    }

  }

}
