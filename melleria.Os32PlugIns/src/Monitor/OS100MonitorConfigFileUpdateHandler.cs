using System;
using System.Collections.Generic;
using System.Windows.Forms;

using System.IO;

using melleria.Update;

namespace melleria.Os32PlugIns.Monitor
{
    public class OS100MonitorConfigFileUpdateHandler
    {
        /// <summary>
        /// Dateiname der Konfigurationsdatei
        /// </summary>
        private const string _FileListName = "Os100Monitor.xml";

        private Os100MonitorInformation _SourceConfig = new Os100MonitorInformation();
        /// <summary>
        /// Quelle
        /// </summary>
        public Os100MonitorInformation SourceConfig { get { return _SourceConfig; } }
        
        private Os100MonitorInformation _TargetConfig = new Os100MonitorInformation();
        /// <summary>
        /// Ziel
        /// </summary>
        public Os100MonitorInformation TargetConfig { get { return _TargetConfig; } }

        /// <summary>
        /// Quellverzeichnis
        /// </summary>
        private DirectoryInfo _SourceMonitorDir = null;
        private FileInfo _SourceFileList = null;
        /// <summary>
        /// Zielverzeichnis
        /// </summary>
        private DirectoryInfo _TargetOs100Dir = null;
        private DirectoryInfo _TargetMonitorDir = null;
        private FileInfo _TargetFileList = null;


        public OS100MonitorConfigFileUpdateHandler()
        {
            this.Init();
        }

        /// <summary>
        /// Vorbereitendes Initialisieren
        /// </summary>
        private void Init()
        {
            string SubDir = @"\Monitoring\Monitor";
            
            // The source is below the install folder, for example
            // <StartupPath>\Monitoring\Monitor\Os100Monitor.xml.
            _SourceMonitorDir = new DirectoryInfo(Application.StartupPath + SubDir);

            _SourceFileList = new FileInfo(Path.Combine(_SourceMonitorDir.FullName, _FileListName));

            // Personal is the user's Documents folder.
            string AnwendungsOrdner = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            _TargetOs100Dir = new DirectoryInfo(AnwendungsOrdner + @"\Os100");

            // The target mirrors the source layout, for example
            // <Documents>\Os100\Monitoring\Monitor\Os100Monitor.xml.
            _TargetMonitorDir = new DirectoryInfo(AnwendungsOrdner + @"\Os100" + SubDir);
            _TargetFileList = new FileInfo(Path.Combine(_TargetMonitorDir.FullName, _FileListName));
        }

        /// <summary>
        /// Lädt die Quellinformationen
        /// </summary>
        /// <returns></returns>
        public bool LoadSourceFileListe()
        {
            _SourceConfig.Clear();

            // If the source list cannot be loaded there is nothing to copy, and Update stops with
            // false.
            if (!_SourceConfig.Load(_SourceFileList, Os100MonitorInformation.eVerwendungsType.IsSource))
                return false;

            //Firmwareinformationen lesen und Check-Flags setzen
            _SourceConfig.CheckingData();

            return true;
        }

        /// <summary>
        /// Lädt die  Zielinformationen
        /// </summary>
        /// <returns></returns>
        public bool LoadTargetFileListe()
        {
            _TargetConfig.Clear();

            if (!_TargetConfig.Load(_TargetFileList, Os100MonitorInformation.eVerwendungsType.IsTarget))
                return false;

            //Firmwareinformationen lesen und Check-Flags setzen
            _TargetConfig.CheckingData();
            return true;

        }

        /// <summary>
        /// Durchführung des Updates. Dabei wird die Konfigruationsdatei im Zielverzeichnis kontrolliert und berechtigt:
        /// 1. Sind nicht alle Firmware-Dateien vorhanden, so werden sie aus dem Installationsverzeichnis kopier
        /// 
        /// </summary>
        /// <returns></returns>
        public bool Update()
        {
            try
            {
                //Quellinformationen abrufen
                if (!LoadSourceFileListe())
                    return false;

                //ZielInformationen holen
                if (!LoadTargetFileListe())
                {
                    // If the target list cannot be loaded, the list is relinked to the target
                    // config and written, so a target file exists before the comparison.
                    this._TargetConfig.FileList.UpdateParent(_TargetConfig);
                    this._TargetConfig.Save();
                }

                //Abfragen, was alles unterschiedlich ist
                _SourceConfig.CheckDifference(_TargetConfig);

                if ((_SourceConfig != null) && (_TargetConfig != null))
                {
                    //Alle Firmwarearten
                    string SourceDirectory = _SourceConfig.DirectoryInfo.FullName;
                    string TargetDirectory = _TargetConfig.DirectoryInfo.FullName;

                    SortedDictionary<string, Os100MonitorInformationFamily> FamilyList = this._SourceConfig.FileList.Families;
                    foreach (Os100MonitorInformationFamily Sourcefamily in FamilyList.Values)
                    {
                        string FamilyName = Sourcefamily.Name;

                        //Zieldverzeichnis
                        string TargetAktFamilyDirectory = TargetDirectory + @"\" + FamilyName;
                        DirectoryInfo TargetAktFamilyDir = new DirectoryInfo(TargetAktFamilyDirectory);

                      
                        //Prüfen, ob es die Datei bereits im Zielverzeichnis gibt
                        if (Sourcefamily.IsDifferent)
                        {
                            //Nur wenn ein Unterschied in der Konfiguraitonsdatei vorliegt, wird die komplette Familie neu angelegt.
                            //Gibt es einen Inhaltsunterschied in den Firmwaredatein, muss die entsprechende Datei im Zielverzeichnis überschrieben werden.

                            if (!_TargetConfig.FileList.Exist(FamilyName))
                            {
                                //Familie muss neu angelegt werden
                                if (TargetAktFamilyDir.Exists)
                                    TargetAktFamilyDir.Delete(true);

                                //Familienorder anlegen
                                TargetAktFamilyDir.Create();

                                //Familie anlegen
                                Os100MonitorInformationFamily Targetfamily = new Os100MonitorInformationFamily(_TargetConfig.FileList, Sourcefamily);
                                Targetfamily.SetXmlHelper(ref this._TargetConfig.XmlHelper);



                                //Firmwaredateien zur neuen Familie hinzufügen
                                foreach (Os100MonitorInformationFirmware firmware in Sourcefamily.Firmwares.Values)
                                {
                                    CopyFirmwareFile(firmware, TargetAktFamilyDir, Targetfamily);
                                }

                                //Zur gesamtenFamilen Informationsliste hinzufügen
                                _TargetConfig.FileList.Families.Add(Targetfamily.Name.ToUpper(), Targetfamily);

                            }
                            else
                            {
                                //Geänderte Firmwaredateien in die vorhandene Familie kopieren
                                Os100MonitorInformationFamily Targetfamily = _TargetConfig.FileList.Families[FamilyName];
                                foreach (Os100MonitorInformationFirmware firmware in Sourcefamily.Firmwares.Values)
                                {
                                    this.CopyFirmwareFile(firmware, TargetAktFamilyDir, Targetfamily);
                                }
                            }
                           

                        }
                        else
                        {
                            Os100MonitorInformationFamily Targetfamily = _TargetConfig.FileList.Families[FamilyName];

                            //Alle Firmwaredateien testen, ob sie existieren. wenn nicht, co0pieren
                            foreach (Os100MonitorInformationFirmware firmware in Sourcefamily.Firmwares.Values)
                            {
                                //Falls noch nicht da, kopieren
                                this.CopyFirmwareFile(firmware, TargetAktFamilyDir, Targetfamily);

                            }
                        }

                    }

                    //Zieldatei schreiben
                    this._TargetConfig.Save();
                }


                return true;

            }
            catch
            {
                return false;
               
            }




        }

        /// <summary>
        /// Kopiert eine Firmwaredatei aus Source ins Target Verzeichnis
        /// </summary>
        /// <param name="SourceFirmware"></param>
        /// <param name="TargetDir"></param>
        /// <param name="Targetfamily"></param>
        /// <returns></returns>
        private bool CopyFirmwareFile(Os100MonitorInformationFirmware SourceFirmware, DirectoryInfo TargetDir, Os100MonitorInformationFamily Targetfamily)
        {
            // Only firmware flagged as different is copied; unchanged firmware is neither copied
            // nor added to the family.
            if (SourceFirmware.IsDifferent)
            {
                //Familienordner im Zielverzeichnis anlegen (falls noch nicht da)
                if (!TargetDir.Exists)
                    TargetDir.Create();

                {
                    FileInfo FirmwareSource = SourceFirmware.FileInfo;
                    Os100MonitorInformationFirmware FirmwareTarget = new Os100MonitorInformationFirmware(Targetfamily, SourceFirmware);
                    FirmwareTarget.SetXmlHelper(ref this._TargetConfig.XmlHelper);

                    //Kopieren
                    if (this.CopyFile(FirmwareSource, FirmwareTarget.FileInfo))
                        Targetfamily.Firmwares[FirmwareTarget.Name.ToUpper()] = FirmwareTarget;
                 }


            }

            return true;
        }

        /// <summary>
        /// Kkopiert eine Datei von Source auf Target
        /// </summary>
        /// <param name="Source"></param>
        /// <param name="Target"></param>
        /// <returns></returns>
        private bool CopyFile(FileInfo Source, FileInfo Target)
        {
            try
            {
                // A missing source file reports false instead of throwing.
                if (!Source.Exists)
                    return false;

                // Passing true makes the copy overwrite an existing target file.
                Source.CopyTo(Target.ToString(), true);
                return true;
            }
            catch(Exception)
            {
                return false;
            }

        }

    }
}
