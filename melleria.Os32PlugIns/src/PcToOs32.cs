using System;

namespace melleria.Os32PlugIns
{
	/// <summary>
	/// Converts text settings into the device's numeric codes; every unknown value yields -1.
	/// </summary>
	public class PcToOs32
	{


    private string mName;
    /// <summary>
    /// Der Name der Klasse.
    /// </summary>
    public string Name
    {
      get { return mName; }
    }

    private melleria.Devices.Serial.SerialConfigData _SerialConfig = null;

    /// <summary>
    /// Übernimmt der Geräteinformationen aus der Geräte XML Datei.
    /// Für Geräte mit einer seriellen Schnittstelle ist diese Informationsklasse Pflicht.
    /// Aus diesen Informationen können dann die Konfigurationswerte für das Gerät gelesen 
    /// werden.
    /// </summary>
    /// <param name="Source">Geräteinformationsklasse</param>
    public void SetSerialConfig(melleria.Devices.Serial.SerialConfigData Source)
    {
      this._SerialConfig = Source;

      string sData = "";
      if (this._SerialConfig != null)
      {
        // Assumes ConfigLists holds a "Baudrates" entry once a config is set. The list order
        // defines the codes, so "9600,19200" makes 19200 give 1.
        sData = this._SerialConfig.ConfigDataLists.Configs["Baudrates"].Values;
        aBaudRates = sData.Split(',');
      }
      else
        aBaudRates = null;
    }

    string[] aBaudRates = null;

    /// <summary>
    /// Erstellt die PlugIn Class
    /// </summary>
    public PcToOs32()
		{
      mName = this.GetType().Name;
    }

    /// <summary>
    /// Errechnet die Baudrate von einem String aus den Baudrates von SerialConfig
    /// </summary>
    /// <param name="Data">Baudrate</param>
    /// <returns>
    /// der Indexwert (Binärcode) zu der Baudrate.
    /// -1 wenn Baudrate nicht gültig.
    /// </returns>
    public int Baud(string Data)
    {
      int index = -1;

      bool bUseFix = true;
      if (aBaudRates != null)
      {
        if (aBaudRates.Length > 0)
        {
          for (int i = 0; i < aBaudRates.Length; i++)
          {
            // Matching is exact and case-sensitive, and Split(',') keeps spaces, so a list of
            // "9600, 4800" only matches " 4800" at index 1.
            if (aBaudRates[i].Equals(Data))
            {
              index = i;
              bUseFix = false;
              break;
            }
          }
        }
      }
      // The fixed table is used whenever no configured list is set or the value is not in it. A
      // configured list therefore never blocks a rate the fixed table knows; "600" still gives 4
      // when absent from the list.
      if (bUseFix)
      {
        switch (Data)
        {
          // Codes are not in rising rate order: 19200 and 38400 follow 600 as 5 and 6.
          case "9600":
            index = 0;
            break;
          case "4800":
            index = 1;
            break;
          case "2400":
            index = 2;
            break;
          case "1200":
            index = 3;
            break;
          case "600":
            index = 4;
            break;
          case "19200":
            index = 5;
            break;
          case "38400":
            index = 6;
            break;
          default:
            index = -1;
            break;
        }
      }
      return index;
    }

    /// <summary>
    /// Errechnet die Einstellungen der seriellen Schnittstelle von einem String aus den UnitInfo.SerialConfig.UART
    /// </summary>
    /// <param name="Data">ConfigString</param>
    /// <returns>der Indexwert (Binärcode) zu den Einstellungen für UART.Configname
    /// -1 wenn Einstellungen nicht gültig.
    /// </returns>
    /// <example>
    ///   string sConDef = "7Even1";
    ///   int con = SerialSettings(sConDef);
    ///   -> ergibt 0. 
    ///
    ///   string sConDef = "8None2";
    ///   int con = SerialSettings(sConDef);
    ///   -> ergibt 9.
    /// </example>
    public int SerialSettings(string Data)
    {
      int index;

      switch (Data)
      {
        case "7Even1":
          index = 0;
          break;
        case "7Even2":
          index = 1;
          break;
        case "7Odd1":
          index = 2;
          break;
        case "7Odd2":
          index = 3;
          break;
        case "7None1":
          index = 4;
          break;
        case "7None2":
          index = 5;
          break;
        // Eight data bits with two stop bits exist only for None parity; "8Even2" and "8Odd2"
        // yield -1.
        case "8Even1":
          index = 6;
          break;
        case "8Odd1":
          index = 7;
          break;
        case "8None1":
          index = 8;
          break;
        case "8None2":
          index = 9;
          break;
        default:
          index = -1;
          break;
      }

      return index;
    }
  }
}
