/*
 * Keeps the user's game settings in a lazily created singleton, stored as indented XML in the
 * persistent data path. The constructor loads the file; if loading fails or the stored version
 * differs from VERSION, Restore fills in defaults and Save writes them back. Outside the editor it
 * also replaces a stored resolution that the screen no longer lists. The properties read and write
 * the Data fields, clamping volumes and detail levels on set, and Save must be called for changes
 * to reach the file. Load and Save convert Data to and from XML through SerializeObject and
 * DeserializeObject.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Text;
using UnityEngine;

public class Settings
{
    /// <summary>
    /// A file whose version field differs from this string is discarded and rewritten with defaults
    /// on startup.
    /// </summary>
    public const string VERSION = "VERSION 1.3";
    public const int DEFAULT_LANGUAGE = 0;

    /// <summary>
    /// Data is serialized with XmlSerializer, which writes these public fields and needs the public
    /// parameterless constructor.
    /// </summary>
    public class Data
    {
        public string version;
        public int language; // Sprachauswahl

        public float sfxVolume;
        public float musicVolume;

        public Resolution resolution;
        public QualityLevel qualityLevel;
        public int objectDetail; // Stufenweiser Detailgrad für Gebäude
        public int realTimeReflection; // Dynamische Reflektion an Autoscheiben
        public int monitoringCameras; // Funktion der Monitore in der Einsatzzentrale aktiv

        public bool canSkipTutorial; // Sollte Tutorial übersprungen werden?
        public int lengthOfDay;  // wie lange dauert ein Tag

        public Data()
        {
        }
    }



    // ---------------------------------------

    private Data data;
    private string path;
    private static Settings instance = null;
    private Settings()
    {
        Debug.Log("Settings.ctor");
        if (instance != null)
        {
            Debug.LogError("Cannot have two instances of Settings singleton.");
            return;
        }

        data = new Data();
        // The language is set before Load, so a missing or unreadable file still leaves one in
        // place. Restore does not touch it, so a version mismatch keeps the stored language.
        Language = DEFAULT_LANGUAGE;

        path = Application.persistentDataPath + "//" + "settings.xml";
        Debug.Log("Settings path is: " + path);

        // Both failure paths reset to defaults and save at once, so the next start finds a file
        // with the current version.
        if (!Load())
        {
            Restore();
            Save();
        }
        else if (data.version != VERSION)
        {
            Restore();
            Save();
        }

        // Maybe the user changed the screen resolution manually?
        if (Application.isEditor == false && IsResolutionSupported(ref data.resolution) == false)
        {
            // This runs only outside the editor. A resolution with no exact width, height and
            // refresh-rate match in Screen.resolutions is replaced by the current one and saved.
            data.resolution = Screen.currentResolution;
            Save();
        }
        instance = this;
    }

    //----------------------------------------
    // property methods
    //----------------------------------------

    public int Language
    {
        set { data.language = value; }
        get { return data.language; }
    }

    public int ScreenWidth
    {
        set { data.resolution.width = value; }
        get { return data.resolution.width; }
    }

    public int ScreenHeight
    {
        set { data.resolution.height = value; }
        get { return data.resolution.height; }
    }

    public int RefreshRate
    {
        set { data.resolution.refreshRate = value; }
        get { return data.resolution.refreshRate; }
    }

    public Resolution VideoMode
    {
        set { data.resolution = value; }
        get { return data.resolution; }
    }

    public QualityLevel QualityLevel
    {
        set { data.qualityLevel = value; }
        get { return data.qualityLevel; }
    }

    public float SfxVolume
    {
        // Values outside 0..1 are clamped, so 1.5 is stored as 1.
        set { data.sfxVolume = Mathf.Clamp01(value); }
        get { return data.sfxVolume; }
    }

    public float MusicVolume
    {
        set { data.musicVolume = Mathf.Clamp01(value); }
        get { return data.musicVolume; }
    }

    public int ObjectDetail
    {
        // Detail levels are clamped to 0..2, so setting 5 stores 2 and setting -1 stores 0.
        set { data.objectDetail = Mathf.Clamp(value, 0, 2); }
        get { return data.objectDetail; }
    }

    public int RealtimeReflections
    {
        set { data.realTimeReflection = Mathf.Clamp(value, 0, 2); }
        get { return data.realTimeReflection; }
    }

    public int MonitoringCameras
    {
        set { data.monitoringCameras = Mathf.Clamp(value, 0, 2); }
        get { return data.monitoringCameras; }
    }

    public bool CanSkipTutorial
    {
        set { data.canSkipTutorial = value; }
        get { return data.canSkipTutorial; }
    }

    public int LengthOfDay
    {
        set { data.lengthOfDay = value; }
        get { return data.lengthOfDay; }
    }

    public static Settings Instance
    {
        get
        {
            if (instance == null)
            {
                // The constructor assigns instance itself, and on first access it also loads or
                // creates the settings file.
                new Settings();
            }
            return instance;
        }
    }

    public bool Load()
    {
        bool bResult = true;

        FileStream fileStream = null;
        StreamReader streamReader = null;

        Debug.Log("Loading settings ...");
        try
        {
            // FileMode.Open throws when the file does not exist, and the catch turns that into a
            // false result.
            fileStream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
            if (null == fileStream)
            {
                return false;
            }
            streamReader = new StreamReader(fileStream);

            data = (Data)DeserializeObject(streamReader.ReadToEnd());
        }
        catch (System.Exception e)
        {
            Debug.LogError("Error while reading settings: " + e.Message);
            bResult = false;
        }

        // The reader and the stream are closed on both outcomes, the reader first.
        if (null != streamReader)
        {
            streamReader.Close();
        }
        if (null != fileStream)
        {
            fileStream.Close();
        }

        if (bResult)
        {
            // Values read from the file are clamped the way the setters clamp them, and
            // qualityLevel is kept within Fastest..Fantastic.
            data.sfxVolume = Mathf.Clamp01(data.sfxVolume);
            data.musicVolume = Mathf.Clamp01(data.musicVolume);
            if (data.qualityLevel < QualityLevel.Fastest)
            {
                data.qualityLevel = QualityLevel.Fastest;
            }
            if (data.qualityLevel > QualityLevel.Fantastic)
            {
                data.qualityLevel = QualityLevel.Fantastic;
            }
            Debug.Log("Success.");
        }
        else
        {
            Debug.Log("FAILED!");
        }
        return bResult;
    }

    public bool Save()
    {
        bool bResult = true;

        FileStream fileStream = null;
        StreamWriter streamWriter = null;

        Debug.Log("Saving settings ...");
        try
        {
            // FileMode.Create replaces any existing file, so each save writes the whole of Data
            // anew.
            fileStream = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.Read);
            if (null != fileStream)
            {
                streamWriter = new StreamWriter(fileStream);

                streamWriter.Write(SerializeObject(data));
            }
        }
        catch (System.Exception e)
        {
            Debug.LogError("Error while writing settings: " + e.Message);
            bResult = false;
        }

        if (null != streamWriter)
        {
            streamWriter.Close();
        }
        if (null != fileStream)
        {
            fileStream.Close();
        }

        if (bResult)
        {
            Debug.Log("Success.");
        }
        else
        {
            Debug.Log("FAILED!");
        }
        return bResult;
    }

    public void Restore()
    {
        // Restores defaults for everything except the language. The values go through the property
        // setters, so the same clamping applies.
        data.version = VERSION;
        data.resolution = Screen.currentResolution;
        QualityLevel = QualityLevel.Good;
        SfxVolume = 1.0f;
        MusicVolume = 1.0f;
        ObjectDetail = 1;
        RealtimeReflections = 1;
        MonitoringCameras = 1;
        CanSkipTutorial = false;
        LengthOfDay = 1;
        Debug.Log("Settings restored.");
    }

    /// <summary>
    /// Returns true only when the screen lists a mode with the same width, height and refresh rate;
    /// the ref argument is only read.
    /// </summary>
    public bool IsResolutionSupported(ref Resolution resolution)
    {
        bool bSupported = false;

        Resolution[] resolutions = Screen.resolutions;
        foreach (Resolution resRes in resolutions)
        {
            if (resRes.width == resolution.width &&
                    resRes.height == resolution.height &&
                    resRes.refreshRate == resolution.refreshRate)
            {
                bSupported = true;
                break;
            }
        }

        return bSupported;
    }

    /// <summary>
    /// Uses the same exact match as IsResolutionSupported and returns the mode's position in
    /// Screen.resolutions, or -1 when none matches.
    /// </summary>
    public int GetVideoModeIndex(Resolution resolution)
    {
        int index = -1;

        for (int i = 0; i < Screen.resolutions.Length; i++)
        {
            Resolution resMode = Screen.resolutions[i];
            if (resMode.width == resolution.width &&
                    resMode.height == resolution.height &&
                    resMode.refreshRate == resolution.refreshRate)
            {
                index = i;
                break;
            }
        }
        return index;
    }

    public string GetVideoModeDesc(Resolution resolution)
    {
        // The refresh rate is left out, giving for example "1024 x 768".
        return resolution.width.ToString() + " x " + resolution.height.ToString();
    }

    private string UTF8ByteArrayToString(byte[] characters)
    {
        UTF8Encoding encoding = new UTF8Encoding();
        String constructedString = encoding.GetString(characters);
        return (constructedString);
    }

    private byte[] StringToUTF8ByteArray(string xmlString)
    {
        UTF8Encoding encoding = new UTF8Encoding();
        byte[] byteArray = encoding.GetBytes(xmlString);

        return byteArray;
    }


    /// <summary>
    /// Serializes Data into memory as UTF-8 XML indented by four spaces, then decodes the bytes
    /// back into a string for Save to write.
    /// </summary>
    private string SerializeObject(object obj)
    {
        string xmlString = null;
        MemoryStream memoryStream = new MemoryStream();
        XmlSerializer xs = new XmlSerializer(typeof(Data));
        XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);

        xmlTextWriter.Formatting = Formatting.Indented;
        xmlTextWriter.Indentation = 4;
        xs.Serialize(xmlTextWriter, obj);
        memoryStream = (MemoryStream)xmlTextWriter.BaseStream;
        xmlString = UTF8ByteArrayToString(memoryStream.ToArray());
        return xmlString;
    }

    private object DeserializeObject(string xmlString)
    {
        XmlSerializer xs = new XmlSerializer(typeof(Data));

        MemoryStream memoryStream = new MemoryStream(StringToUTF8ByteArray(xmlString));
        XmlReaderSettings readerSettings = new XmlReaderSettings();
        // DTDs are refused and no XmlResolver is set, so the reader loads no external resources
        // while it parses the settings file.
        readerSettings.ProhibitDtd = true;
        readerSettings.XmlResolver = null;
        object obj = xs.Deserialize(XmlReader.Create(memoryStream, readerSettings));
        return obj;
    }
}
