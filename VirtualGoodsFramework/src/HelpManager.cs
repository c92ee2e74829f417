/*
 * Keeps a set of help entries defined in an XML resource, tracks which ones the player has
 * unlocked and viewed, and saves that progress through DataManager as comma-separated lines.
 * Initialize must run first: it builds the entries from the config, then Unpersist copies saved
 * flags onto matching ids and rebuilds the not-viewed count. Unlock and View change the flags and
 * adjust the count, then either save at once or mark the state dirty for a save on pause or quit.
 * Both raise static events carrying the entry and the updated count. Instance finds the single
 * scene-persistent manager lazily.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Text;
public class HelpManager : MonoBehaviour 
{
    /// <summary>
    /// Stores individual Help information.
    /// </summary>
    public class Help
    {
        public int id;
        public string title;
        public bool unlocked;
        public bool viewed;
        /// <summary>
        /// Produces the persisted line for an entry, so id 3 unlocked and not viewed gives
        /// "3,True,False"; the title is not written, so it always comes from the config.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0},{1},{2}", id , unlocked, viewed);
        }
    }
    /// <summary>
    /// The events are static so listeners can subscribe without a reference to the manager; the int
    /// argument is the count after the change.
    /// </summary>
    public delegate void HelpManagerHandler(Help help, int numNotViewed);
    public static event HelpManagerHandler OnHelpUnlocked;
    public static event HelpManagerHandler OnHelpViewed;

    
    public string configFile = "help";
    public string persistenceFile = "help";
    public bool saveOnApplicationQuit = true;
    public bool saveOnApplicationPause = true;
    public string baseUrl;
    public bool saveOnChange = false;   // If save when unlock or view

    private int numNotViewed = 0;   // Number of unlocked and not yet viewed help
    private bool isDirty = false;   // Will not auto save when applicationQuit if not dirty

    private Dictionary<int, Help> entries = new Dictionary<int, Help>();

    private static HelpManager instance;
    public static HelpManager Instance
    {
        get
        {
            // Unity's overloaded truth test treats a destroyed object as missing, so the search
            // runs again until a manager is found, and the result is cached.
            if(!instance) instance = FindObjectOfType(typeof(HelpManager)) as HelpManager;
            if(Debug.isDebugBuild && !instance)Debug.LogError("Unable to locate instance of HelpManager");
            return instance;
        }
    }

    void Awake()
    {
        // Keeps the manager, its entries and its counter alive across scene loads.
        DontDestroyOnLoad(gameObject);
    }
    
// Initializes the help system
public void Initialize()
    {
        if(Debug.isDebugBuild)Debug.Log("Initializing help system");
        // Set up entries based on help.xml
        TextAsset config = (TextAsset)Resources.Load(configFile, typeof(TextAsset));
        if(config != null)
        {
            InitializeFromXML(config.text);
        }
        else
        {
            if(Debug.isDebugBuild)Debug.LogWarning("unable to locate " +configFile+ ".xml for help system initialization");
        }
        // Update entries' unlocked and viewed state saved in the persistence file (set up file if non exists)
        Unpersist();
    }

    void OnApplicationPause()
    {
        if(saveOnApplicationPause && isDirty)
        {
            Persist();
            if(Debug.isDebugBuild)Debug.Log("help progress saved upon pause");
        }
    }

    void OnApplicationQuit()
    {
        if(saveOnApplicationQuit && isDirty)
        {
            Persist();
            if(Debug.isDebugBuild)Debug.Log("help progress saved upon quit");
        }
    }
    
// This causes the entry to be marked unlocked and OnHelpUnlocked event to be triggered
public void Unlock(int id)
    {
        if(entries.ContainsKey(id))
        {
            Help entry = entries[id];
            entry.unlocked = true;
            // The counter rises on every call with a known id, including one for an entry that is
            // already unlocked or viewed.
            numNotViewed++;
            if(saveOnChange) 
            {
                Persist();
                if(Debug.isDebugBuild) Debug.Log("help progress saved upon change");
            }
            else isDirty = true;
            if( OnHelpUnlocked != null ) OnHelpUnlocked( entry, numNotViewed);
        }
    }

    public int NumNotViewed
    {
        get
        {
            return numNotViewed;
        }
    }
    
// This causes the entry to be marked viewed and OnHelpViewed event to be triggered
public void View(int id)
    {
        if(entries.ContainsKey(id))
        {
            Help entry = entries[id];
            bool wasUnread = entry.unlocked && !entry.viewed;
            entry.viewed = true;
            // The count falls only when an unlocked entry is viewed for the first time.
            if(wasUnread) numNotViewed--;
            if(saveOnChange) 
            {
                Persist();
                if(Debug.isDebugBuild) Debug.Log("help progress saved upon change");
            }
            else isDirty = true;
            if( OnHelpViewed != null ) OnHelpViewed( entry, numNotViewed);
        }
    }

    /// <summary>
    /// Populate entries based on xml
    /// </summary>
    private void InitializeFromXML( string xml)
    {

        TextReader reader = new StringReader(xml);
        XmlDocument doc = null;
        try {
            doc = new XmlDocument();
            // With no resolver, the parser does not fetch external DTDs or entities that the
            // document refers to.
            doc.XmlResolver = null;
            doc.Load(reader);
        XmlNodeList elementNodes = doc.GetElementsByTagName("entry");
            foreach (XmlNode currentNode in elementNodes)
            {
                XmlAttribute idAttr = currentNode.Attributes["id"];
                if (idAttr != null)
                {
                    XmlAttribute titleAttr = currentNode.Attributes["title"];
                    if (titleAttr != null)
                    {
                        // Entries without both id and title are skipped. An id that is not an
                        // integer throws FormatException and a repeated id throws
                        // ArgumentException; only XmlException is caught, but finally still closes
                        // the reader.
                        int id = Convert.ToInt32(idAttr.Value);
                        string title = titleAttr.Value;
                        Help entry = new Help();
                        entry.id = id;
                        entry.title = title;
                        entries.Add(id, entry);
                    }
                }

            }

        }
        catch (XmlException ex)
        {
            if(Debug.isDebugBuild) Debug.LogError(ex.Message);
        }
        finally {
            reader.Close();
        }
    }

    /// <summary>
    /// Updates entries unlocked and viewed state with persisted data using entry.id as key
    /// </summary>
    private void Unpersist()
    {
        // With no saved file, the current flags are written out, all false after a fresh load, so
        // the next start finds a file to read.
        if(!DataManager.GameDataExists(persistenceFile)) Persist();
        else
        {
            string[] lines = DataManager.ReadFromGameDataAsLines(persistenceFile, true);
            int numLines = lines.Length;
            if(numLines>0)
            {
                // Reading starts at the second line; lines without exactly three fields, or with
                // an id not in the config, are ignored.
                for (int z = 1; z < numLines; z++) 
                {
                    string[] attributes = lines[z].Split(new char[]{','});
                    if(attributes.Length==3)
                    {
                        int id = Convert.ToInt32(attributes[0]);
                        if(entries.ContainsKey(id))
                        {
                            Help entry = entries[id];
                            entry.unlocked = Convert.ToBoolean(attributes[1]);
                            entry.viewed = Convert.ToBoolean(attributes[2]);
                            // The not-viewed count is built only here on load, adding one for each
                            // entry saved as unlocked but not viewed.
                            if(entry.unlocked && !entry.viewed) numNotViewed++;
                        }
                    }
                }
            }
            if(Debug.isDebugBuild)Debug.Log("help entries: " + entries.Count + ", data lines: " + (numLines-1));
            // For example, 6 entries and 5 lines read give 6 > 4, so the file is rewritten with
            // every entry; an empty file gives numLines-1 = -1, so it is always rewritten.
            if(entries.Count > numLines-1)
            {
                if(Debug.isDebugBuild)Debug.LogWarning("Re-persisting help since the number of help entries differs from persisted data");
                Persist();
            }
        }
    }

    private void Persist()
    {
        StringBuilder sb = new StringBuilder(); 
		// Writes one line per entry in dictionary order, which does not matter because Unpersist
		// matches lines by id, not by position.
		foreach (Help entry in entries.Values) 
		{
			sb.AppendLine(entry.ToString());
		}
		DataManager.WriteToGameData(sb.ToString(), persistenceFile, true);
    }
}
