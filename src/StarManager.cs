using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using System;

//Class to save, containing the whole save state
[Serializable]
public class SaveInfo
{
    public List<LevelData> LevelData = new List<LevelData>();
}

//Class to save, containing the ratings for a specific level
[Serializable]
public class LevelData
{
    public int LevelStarRating;
    public int LevelAttempts;

    public LevelData(int inStarRating = 0, int inAttempts = 0)
    {
        LevelStarRating = inStarRating;
        LevelAttempts = inAttempts;
    }
}

//Only allows the save classes to be read back from the save data
sealed class SaveDataBinder : SerializationBinder
{
    /// <summary>
    /// Type.GetType gives null for unknown names, and null matches no entry. Any type other than
    /// the save classes throws, and LoadGameState catches that.
    /// </summary>
    public override Type BindToType(string assemblyName, string typeName)
    {
        Type FoundType = Type.GetType(typeName + ", " + assemblyName);

        if (FoundType == typeof(List<SaveInfo>) || FoundType == typeof(SaveInfo) || FoundType == typeof(SaveInfo[])
            || FoundType == typeof(List<LevelData>) || FoundType == typeof(LevelData) || FoundType == typeof(LevelData[]))
        {
            return FoundType;
        }

        throw new SerializationException("Unexpected type in save data: " + typeName);
    }
}

/// <summary>
/// SaveData holds one SaveInfo per game mode, in ModeInfo order, with one LevelData per level.
/// </summary>
public class StarManager : MonoBehaviour
{
    //Singleton
    public static StarManager Instance;

    //Save data
    public List<SaveInfo> SaveData = new List<SaveInfo>();

    //Property for easier access to level star count
    public int TotalCollectedStarCount
    {
        get;
        private set;
    }

    public int TotalPossibleStarCount
    {
        get;
        private set;
    }

    public List<int> TotalCollectedStarCountMode = new List<int>();
    public List<int> TotalPossibleStarCountMode = new List<int>();

    private string EncryptionKey = "<save-encryption-key>";
    /// <summary>
    /// This caps how many characters get XORed. For a 1200-char string the step is 2, so 600 even
    /// positions are XORed. For 300 chars the step is 1 and all are XORed.
    /// </summary>
    private int IterationLimit = 500;

    //Singleton setup
    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // Loading first gives every mode its level slots. ConvertOldSave writes into SaveData[0]
        // and relies on that.
        LoadGameState();
        UpdateStarCountInfo();
        ConvertOldSave();
    }

    public void ConvertOldSave()
    {
        // The presence of badges_1 marks an old save. The keys are deleted afterwards, so this
        // runs only once. Levels 1 to 40 map to indices 0 to 39 of mode 0.
        if (PlayerPrefs.HasKey("badges_1"))
        {
            //Go through the different levels
            for (int i = 1; i <= 40; i++)
            {
                //Get the stars
                int badges = PlayerPrefs.GetInt("badges_" + i, 0);

                //Value is always one higher than required for some reason or other if level completed
                //Unless its 0, in which case it's just 0
                badges = badges - 1 <= 0 ? 0 : badges - 1;

                //Convert starsaving
                UpdateStarRating(0, i-1, badges);

                PlayerPrefs.DeleteKey("badges_" + i);
            }

            //Convert plane save
            string PlaneName = PlayerPrefs.GetString("SelectedPlane", "plane_707_0");

            // Only the last character is parsed as the plane id, so "plane_707_0" gives 0.
            int PlaneId = int.Parse( PlaneName[PlaneName.Length-1].ToString() );

            PlaneManager.Instance.EquipSelectedPlane(0,PlaneId,true);

            PlayerPrefs.DeleteKey("SelectedPlane");

        }
    }

    //Update the star rating for a level
    public void UpdateStarRating(int ModeID, int LevelID, int NewStarRating)
    {
        //Check if value is actually new
        if (NewStarRating > SaveData[ModeID].LevelData[LevelID].LevelStarRating)
        {
            //Update the value
            SaveData[ModeID].LevelData[LevelID].LevelStarRating = NewStarRating;

            //Save to file
            SaveGameState();

            //Update star levelselection
            if (LevelSelectionGenerator.Instance != null)
            {
                // Reached only when the rating rose. Equal or lower ratings cause no save or
                // refresh.
                LevelSelectionGenerator.Instance.SetDirty();
            }            

            //Update total value
            UpdateStarCountInfo();
        }
    }

    /// <summary>
    /// Each level counts 3 possible stars, so 40 levels give 120. Modes with exactly one level keep
    /// zeros and are left out of the totals.
    /// </summary>
    public void UpdateStarCountInfo()
    {
        TotalCollectedStarCountMode.Clear();
        TotalPossibleStarCountMode.Clear();
        TotalCollectedStarCount = 0;
        TotalPossibleStarCount = 0;

        //Reset and update total count
        for (int i = 0; i < SaveData.Count; i++)
        {
            TotalCollectedStarCountMode.Add(0);
            TotalPossibleStarCountMode.Add(0);

            if (GamemodeManager.Instance.ModeInfo[i].TotalLevels == 1)
            {
                continue;
            }

            for (int j = 0; j < SaveData[i].LevelData.Count; j++)
            {
                TotalCollectedStarCountMode[i] += SaveData[i].LevelData[j].LevelStarRating;
                TotalPossibleStarCountMode[i] += 3;
                TotalCollectedStarCount += SaveData[i].LevelData[j].LevelStarRating;
                TotalPossibleStarCount += 3;
            }
        }
    }

    /// <summary>
    /// Any load failure leaves SaveData empty. The rebuild below then fills every level with zero,
    /// and the next save overwrites the bad data.
    /// </summary>
    public void LoadGameState()
    {
        //Clear save data
        SaveData.Clear();

        //Try to load save data
        try
        {
            //If save state is found
            string SaveString = PlayerPrefs.GetString("StarManagerSaveData", string.Empty);

            if (SaveString != string.Empty)
            {
                //UnEscape the string (because url cant contain all characters used for encryption)
                SaveString = WWW.UnEscapeURL(SaveString);

                // This must match SaveGameState exactly so the same positions are XORed. XOR
                // undoes itself.
                int StepValue = SaveString.Length < IterationLimit ? 1 : Mathf.FloorToInt(SaveString.Length / IterationLimit);
                int TotalDecoded = Mathf.CeilToInt(SaveString.Length / StepValue);

                // Create Stringbuilder for decrypting the string
                StringBuilder DecodedSaveString = new StringBuilder(SaveString);

                // Decrypt the string
                for (int i = 0; i < TotalDecoded; i++)
                {
                    // Positions between steps keep their characters from the copy.
                    DecodedSaveString[i * StepValue] =
                        (char)(SaveString[i * StepValue] ^ EncryptionKey[i * StepValue % EncryptionKey.Length]);
                }

                if (DecodedSaveString.ToString() != string.Empty)
                {
                    // Convert the string into byte array
                    BinaryFormatter bf = new BinaryFormatter();
                    bf.Binder = new SaveDataBinder();
                    MemoryStream msdata = null;

                    try
                    {
                        msdata = new MemoryStream(Convert.FromBase64String(DecodedSaveString.ToString()));

                        try
                        {
                            // Deserialize the information, syncs back to class
                            SaveData = (List<SaveInfo>)bf.Deserialize(msdata);
                        }
                        catch (SerializationException se)
                        {
                            Debug.Log("Load data seralized failed! Reason: " + se.Message);
                        }
                    }
                    catch (FormatException fe)
                    {
                        Debug.Log("Saved inventory is corrupted! String after decryption was not Base64 format! " + fe.Message);
                    }
                }
            }
        }
        catch (PlayerPrefsException e)
        {
            Debug.Log("Failed to load PlayerPrefs! Reason: " + e.Message);
        }

        //Update the savedata list
        List<SaveInfo> NewSaveData = new List<SaveInfo>();

        for (int i = 0; i < GamemodeManager.Instance.ModeInfo.Count; i++)
        {
            NewSaveData.Add(new SaveInfo());

            // A mode whose level count matches keeps its list as is. Otherwise ratings are copied
            // by index, new levels get zero and extras are dropped. For example, 30 saved levels
            // with 40 now keeps 30 and adds 10 zeros.
            if (SaveData.Count <= i || SaveData[i].LevelData.Count != GamemodeManager.Instance.ModeInfo[i].TotalLevels)
            {
                for (int j = 0; j < GamemodeManager.Instance.ModeInfo[i].TotalLevels; j++)
                {
                    if (SaveData.Count > i && SaveData[i].LevelData.Count > j)
                    {
                        NewSaveData[i].LevelData.Add(new LevelData(SaveData[i].LevelData[j].LevelStarRating, SaveData[i].LevelData[j].LevelAttempts));
                    }
                    else
                    {
                        NewSaveData[i].LevelData.Add(new LevelData(0, 0));
                    }
                }
            }
            else
            {
                NewSaveData[i].LevelData = SaveData[i].LevelData;
            }
        }
        //Replace old data in order to accommodate for level additions
        SaveData = NewSaveData;
    }

    /// <summary>
    /// Serialize, then Base64, XOR and URL-escape before storing. LoadGameState reverses these
    /// steps in the opposite order.
    /// </summary>
    public void SaveGameState()
    {
        // Initialize bf for Serialization
        BinaryFormatter bf = new BinaryFormatter();
        MemoryStream data = new MemoryStream();
        try
        {
            // Serialize the data into the stream
            bf.Serialize(data, SaveData);

            try
            {
                // Convert saved string to Base64
                string SaveString = string.Empty;
                try
                {
                    SaveString = Convert.ToBase64String(data.GetBuffer());
                }
                catch (FormatException fe)
                {
                    Debug.Log("Save data is corrupted! It was not possible to convert it to Base64 format! " + fe.Message);
                }

                if (SaveString != string.Empty)
                {
                    // Find the step value for adding additional checksum
                    int StepValue = SaveString.Length < IterationLimit ? 1 : Mathf.FloorToInt(SaveString.Length / IterationLimit);
                    int TotalDecoded = Mathf.CeilToInt(SaveString.Length / StepValue);

                    //Replace characters in string

                    // Create Stringbuilder for altering the string
                    StringBuilder EncodedSaveString = new StringBuilder(SaveString);

                    // Encrypt the string
                    for (int i = 0; i < TotalDecoded; i++)
                    {
                        EncodedSaveString[i * StepValue] =
                            (char)(SaveString[i * StepValue] ^ EncryptionKey[i * StepValue % EncryptionKey.Length]);
                    }

                    //Soap doesnt transfer all ascii characters. Escape the string to be safe.
                    string EscapeToSendString = EncodedSaveString.ToString();
                    EscapeToSendString = WWW.EscapeURL(EscapeToSendString);

                    //Save to playerprefs
                    PlayerPrefs.SetString("StarManagerSaveData", EscapeToSendString);
                }
            }
            catch (PlayerPrefsException e)
            {
                Debug.Log("Failed to save to PlayerPrefs! Reason: " + e.Message);
            }
        }
        catch (SerializationException se)
        {
            Debug.Log("Save data serialization failed! Reason: " + se.Message);
        }
    }
}
