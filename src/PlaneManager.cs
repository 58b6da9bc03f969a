/*
 * Holds the plane lists for each game mode as set in the inspector, decides from StarManager's
 * star counts which planes are unlocked, and stores the chosen plane for each mode. The choices
 * live in PlaneSaveData, one PlaneSaveInfo per entry of GamemodeManager's ModeInfo; Start loads
 * them and each successful equip saves them. Saving runs BinaryFormatter, then Base64, then an XOR
 * of selected characters with EncryptionKey, then URL escaping into one PlayerPrefs string.
 * Loading undoes these steps in reverse order and resizes the list to the current mode count.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// One plane entry edited in the inspector. ReqStarsModeID picks which star total unlocks it: a
/// mode index of 0 or above uses that mode's count, and a negative value uses the overall count.
/// </summary>
[Serializable]
public class PlaneInfo
{
    public string LocalizedName;
    public string IconName;
    public int ReqStars;
    public int ReqStarsModeID;
}

[Serializable]
public class PlaneMode
{
    /// <summary>
    /// Planes of one mode; PlaneData is indexed by mode ID, and each list by plane ID.
    /// </summary>
    public List<PlaneInfo> GetPlane = new List<PlaneInfo>();
}

[Serializable]
public class PlaneSaveInfo
{
    /// <summary>
    /// Index of the chosen plane within its mode; a new entry starts at 0, the first plane.
    /// </summary>
    public int SelectedPlane { get; set; }

    public PlaneSaveInfo()
    {
    }
}

public class PlaneManager : MonoBehaviour
{
    public static PlaneManager Instance;

    public List<PlaneMode> PlaneData = new List<PlaneMode>();
    /// <summary>
    /// One entry per game mode, indexed by mode ID; LoadGameState sizes it to ModeInfo.Count.
    /// </summary>
    List<PlaneSaveInfo> PlaneSaveData = new List<PlaneSaveInfo>();

    string EncryptionKey = "ENCRYPTION_KEY_PLACEHOLDER";
    /// <summary>
    /// Caps how many characters the XOR step touches: strings shorter than this have every
    /// character changed, longer ones every IterationSkip-th character.
    /// </summary>
    int IterationLimit = 500;

    /// <summary>
    /// Parallel UI lists indexed by plane slot; UpdatePlaneMenu indexes all four by the same i, so
    /// they need equal lengths.
    /// </summary>
    public List<UILabel> PlaneLabels = new List<UILabel>();
    public List<UISprite> PlaneIcons = new List<UISprite>();
    public List<UISprite> PlaneLockIcons = new List<UISprite>();
    public List<UILabel> StarReqLabels = new List<UILabel>();

    /// <summary>
    /// Restricts deserialization to the save list, its elements and the element array the list
    /// stores internally. Any other type name throws, which LoadGameState catches and logs. The
    /// assembly name is not checked.
    /// </summary>
    sealed class PlaneSaveBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            if (typeName == typeof(List<PlaneSaveInfo>).FullName)
                return typeof(List<PlaneSaveInfo>);
            if (typeName == typeof(PlaneSaveInfo).FullName)
                return typeof(PlaneSaveInfo);
            if (typeName == typeof(PlaneSaveInfo[]).FullName)
                return typeof(PlaneSaveInfo[]);

            throw new SerializationException("Unexpected type in plane save data: " + typeName);
        }
    }

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        LoadGameState();
    }

    public void ClearSaveData()
    {
        PlaneSaveData.Clear();
    }

    public void UpdatePlaneMenu()
    {
        int CurrentMode = GamemodeManager.Instance.CurrentGamemode;

        // A mode with no planes leaves the menu as it was. Otherwise the loop runs over
        // PlaneLabels, so the mode needs at least as many planes as there are label slots.
        if (PlaneData[CurrentMode].GetPlane.Count <= 0)
            return;

        for (int i = 0; i < PlaneLabels.Count; i++)
        {
            PlaneLabels[i].text = FPLocalization.Instance.GetTS(PlaneData[CurrentMode].GetPlane[i].LocalizedName).ToUpper();
            StarReqLabels[i].text = FPLocalization.Instance.LocalizedNumbers(PlaneData[CurrentMode].GetPlane[i].ReqStars);
            // The lock sprite is shown only for planes that are still locked.
            PlaneLockIcons[i].enabled = !IsPlaneUnlocked(CurrentMode, i);
            PlaneIcons[i].spriteName = PlaneData[CurrentMode].GetPlane[i].IconName;
        }
    }

    public int GetSelectedPlane(int ModeID)
    {
        // Relies on LoadGameState having added an entry for ModeID; after ClearSaveData this index
        // throws until the next load.
        return PlaneSaveData[ModeID].SelectedPlane;
    }

    public bool IsPlaneUnlocked(int ModeID, int PlaneID)
    {
        if (PlaneData.Count < 0)
            return false;

        PlaneInfo CurPlaneInfo = PlaneData[ModeID].GetPlane[PlaneID];

        if (CurPlaneInfo.ReqStarsModeID >= 0)
        {
            // ReqStars 10 with ReqStarsModeID 1 unlocks once mode 1 has 10 or more stars, whatever
            // the overall total is.
            if (CurPlaneInfo.ReqStars <= StarManager.Instance.TotalCollectedStarCountMode[CurPlaneInfo.ReqStarsModeID])
                return true;
            else
                return false;
        }

        if (CurPlaneInfo.ReqStars <= StarManager.Instance.TotalCollectedStarCount)
            return true;
        else
            return false;
    }

    public int StarsNeededToUnlockPlane(int ModeID, int PlaneID)
    {
        if (PlaneData.Count < 0)
            return -1;

        PlaneInfo CurPlaneInfo = PlaneData[ModeID].GetPlane[PlaneID];

        if (CurPlaneInfo.ReqStarsModeID >= 0)
        {
            // The result reaches zero or below once the plane is unlocked; 10 required with 12
            // collected gives -2.
            return CurPlaneInfo.ReqStars - StarManager.Instance.TotalCollectedStarCountMode[CurPlaneInfo.ReqStarsModeID];
        }

        return CurPlaneInfo.ReqStars - StarManager.Instance.TotalCollectedStarCount;
    }

    public void EquipSelectedPlane(int ModeID, int PlaneID, bool WasNotPlayerAction = false)
    {
        if (PlaneData.Count < 0)
            return;

        if (PlaneData[ModeID].GetPlane.Count <= 0)
            return;

        PlaneInfo CurPlaneInfo = PlaneData[ModeID].GetPlane[PlaneID];

        if (IsPlaneUnlocked(ModeID, PlaneID))
        {
            // WasNotPlayerAction suppresses both pop-ups, but an unlocked plane is still equipped
            // and saved.
            if (!WasNotPlayerAction)
            {
                MessagePop.Instance.DisplayMessage(FPLocalization.Instance.GetTS("planeEquippedTitle"),
                    FPLocalization.Instance.GetTS("planeEquippedDesc") + " " + FPLocalization.Instance.GetTS(CurPlaneInfo.LocalizedName) + "!");
            }

            PlaneSaveData[ModeID].SelectedPlane = PlaneID;
            // Every successful equip writes the whole list to PlayerPrefs at once.
            SaveGameState();    //save
        }
        else
        {
            if (!WasNotPlayerAction)
            {
                // The locked message chains localized pieces: the remaining star count, then one
                // of two phrases depending on whether one mode's stars are required, then the
                // plane's name.
                MessagePop.Instance.DisplayMessage(FPLocalization.Instance.GetTS("planeLockedTitle"),
                    FPLocalization.Instance.GetTS("planeLockedDescP1") + " " + FPLocalization.Instance.LocalizedNumbers(StarsNeededToUnlockPlane(ModeID, PlaneID))
                    + " " + FPLocalization.Instance.GetTS("planeLockedDescP2") + " " + ((CurPlaneInfo.ReqStarsModeID >= 0) ? FPLocalization.Instance.GetTS("planeLockedDescP3Alt1") 
                    : FPLocalization.Instance.GetTS("planeLockedDescP3Alt2") )
                    + " " + FPLocalization.Instance.GetTS("planeLockedDescP4") + " " + FPLocalization.Instance.GetTS(CurPlaneInfo.LocalizedName));
            }
        }
    }

    public int GetTotalPlanesUnlockedMode(int ModeID)
    {
        if (PlaneData.Count < 0)
            return -1;

        int TotalUnlocked = 0;

        // Applies the IsPlaneUnlocked rule to each plane of the mode and counts the passes.
        for(int i = 0; i < PlaneData[ModeID].GetPlane.Count; i++)
        {
            int ReqStarModeID = PlaneData[ModeID].GetPlane[i].ReqStarsModeID;
            int ReqStars = PlaneData[ModeID].GetPlane[i].ReqStars;
            if (ReqStarModeID >= 0)
            {
                if (StarManager.Instance.TotalCollectedStarCountMode[ReqStarModeID] >= ReqStars)
                    TotalUnlocked++;
            }
            else
            {
                if (StarManager.Instance.TotalCollectedStarCount >= ReqStars)
                    TotalUnlocked++;
            }
        }

        return TotalUnlocked;
    }

    public int GetTotalPlanesMode(int ModeID)
    {
        return PlaneData[ModeID].GetPlane.Count;
    }

    public int GetTotalPlanesUnlocked()
    {
        int TotalUnlocked = 0;

        // Loops over ModeInfo.Count, not PlaneData.Count, so PlaneData needs an entry for every
        // mode; GetTotalPlanes relies on the same.
        for (int h = 0; h < GamemodeManager.Instance.ModeInfo.Count; h++)
        {
            for (int i = 0; i < PlaneData[h].GetPlane.Count; i++)
            {
                int ReqStarModeID = PlaneData[h].GetPlane[i].ReqStarsModeID;
                int ReqStars = PlaneData[h].GetPlane[i].ReqStars;
                if (ReqStarModeID >= 0)
                {
                    if (StarManager.Instance.TotalCollectedStarCountMode[ReqStarModeID] >= ReqStars)
                        TotalUnlocked++;
                }
                else
                {
                    if (StarManager.Instance.TotalCollectedStarCount >= ReqStars)
                        TotalUnlocked++;
                }
            }
        }

        return TotalUnlocked;
    }

    public int GetTotalPlanes()
    {
        int TotalPlanes = 0;

        for (int h = 0; h < GamemodeManager.Instance.ModeInfo.Count; h++)
        {
            TotalPlanes += PlaneData[h].GetPlane.Count;
        }

        return TotalPlanes;
    }

    public void LoadGameState()
    {
        // Starts empty, so any failure below falls through to the rebuild at the end, which gives
        // every mode a default entry.
        PlaneSaveData.Clear();
        try
        {
            string SecureData = PlayerPrefs.GetString("PlaneManagerSaveData", string.Empty);
            if (SecureData != string.Empty)
            {
                // Reverses the URL escaping from SaveGameState before the XOR is undone, so the
                // length matches the one used when saving.
                SecureData = WWW.UnEscapeURL(SecureData);

                // Both values use integer division first. A 1200-character string gives
                // IterationSkip 2 and IterationMax 600, so positions 0, 2 ... 1198 change; a
                // 300-character string gives 1 and 300, every character.
                int IterationSkip = (SecureData.Length < IterationLimit) ? 1 : Mathf.FloorToInt(SecureData.Length / IterationLimit);
                int IterationMax = Mathf.CeilToInt(SecureData.Length / IterationSkip);

                StringBuilder Decrypt = new StringBuilder(SecureData);
                //Decrypt the data!

                for (int i = 0; i < IterationMax; i++)
                {
                    // XOR with the same key character at the same position restores the original,
                    // so this loop is the save loop run again.
                    Decrypt[i * IterationSkip] = (char)(SecureData[i * IterationSkip] ^ this.EncryptionKey[i * IterationSkip % this.EncryptionKey.Length]);
                }

                if (Decrypt.ToString() != string.Empty)
                {
                    BinaryFormatter binaryFormatter = new BinaryFormatter();
                    binaryFormatter.Binder = new PlaneSaveBinder();
                    MemoryStream memoryStream = null;
                    try
                    {
                        // A FormatException here means the text after the XOR is not valid Base64;
                        // it is logged and the defaults are used.
                        memoryStream = new MemoryStream(Convert.FromBase64String(Decrypt.ToString()));
                        try
                        {
                            PlaneSaveData = (List<PlaneSaveInfo>)binaryFormatter.Deserialize(memoryStream);
                        }
                        catch (SerializationException ex)
                        {
                            Debug.Log("Plane Load data serialized failed! Reason " + ex.Message);
                        }
                    }
                    catch (FormatException ex)
                    {
                        Debug.Log("Saved planes are corrupted! String after decryption was not Base64 format! " + ex.Message);
                    }
                }
            }
        }
        catch (PlayerPrefsException ex)
        {
            Debug.Log("Failed to load PlayerPrefs! Reason: " + ex.Message);
        }
                
        //Added new GameMode

        List<PlaneSaveInfo> NewPlaneSaveData = new List<PlaneSaveInfo>();

        // With 2 saved entries and 3 modes, entries 0 and 1 are kept and mode 2 gets a new
        // default; saved entries beyond the mode count are dropped.
        for (int i = 0; i < GamemodeManager.Instance.ModeInfo.Count; i++)
        {
            NewPlaneSaveData.Add(new PlaneSaveInfo());

            if (PlaneSaveData.Count >= NewPlaneSaveData.Count)
                NewPlaneSaveData[i] = PlaneSaveData[i];
        }

        PlaneSaveData = NewPlaneSaveData;
    }

    public void SaveGameState()
    {
        BinaryFormatter binaryFormatter = new BinaryFormatter();
        MemoryStream memoryStream = new MemoryStream();

        try
        {
            // On failure nothing is written, and the previous PlayerPrefs value stays.
            binaryFormatter.Serialize(memoryStream, PlaneSaveData);
        }
        catch (SerializationException ex)
        {
            Debug.Log("Save data serialized failed! Reason: " + ex.Message);
            return;
        }

        //Encrypt

        string SecureData = string.Empty;
        try
        {
            SecureData = Convert.ToBase64String(memoryStream.GetBuffer());
        }
        catch (FormatException ex)
        {
            Debug.Log("Save data is corrupted! It was not possible to convert it to Base64 format!" + ex.Message);
        }

        if (SecureData != string.Empty)
        {
            // Same skip and count as LoadGameState, computed on the Base64 length, so loading
            // visits the same positions.
            int IterationSkip = (SecureData.Length < IterationLimit) ? 1 : Mathf.FloorToInt(SecureData.Length / IterationLimit);
            int IterationMax = Mathf.CeilToInt(SecureData.Length / IterationSkip);

            StringBuilder Encrypt = new StringBuilder(SecureData);
            //Encrypt the data!

            for (int i = 0; i < IterationMax; i++)
            {
                Encrypt[i * IterationSkip] = (char)(SecureData[i * IterationSkip] ^ this.EncryptionKey[i * IterationSkip % this.EncryptionKey.Length]);
            }

            string EscapedSaveString = Encrypt.ToString();
            // The XORed text may hold characters outside the Base64 alphabet, so it is escaped
            // into a plain string; LoadGameState unescapes it before XORing back.
            EscapedSaveString = WWW.EscapeURL(EscapedSaveString);

            try
            {
                PlayerPrefs.SetString("PlaneManagerSaveData", EscapedSaveString);
            }
            catch (PlayerPrefsException ex)
            {
                Debug.Log("Failed to sae to PlayerPrefs! Reason: " + ex.Message);
            }
        }
    }
}
