/*
 * Shows loops on a 2D radar around the player. StoredBlipData holds one record per caller-chosen
 * ID. SetBlip creates a hidden child sprite through NGUITools the first time an ID is seen and
 * updates that record on later calls. Each frame, Update places every active blip by its XZ offset
 * from Motorcycle_Controller, scaled by zoom and optionally rotated by the player's yaw. Green and
 * yellow blips beyond range are pinned to the radar edge, and gray ones are hidden. RemoveBlip
 * hides a blip and marks it inactive but keeps its record, while ClearBlips destroys every sprite
 * and empties the list.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class StoredBlipData
{
    /// <summary>
    /// The caller's ID, not the list index.
    /// </summary>
    public int BlipID;
    public Vector3 BlipPos;
    /// <summary>
    /// 0 gray, 1 green, 2 yellow; any other value leaves the sprite's look unchanged.
    /// </summary>
    public int BlipColor;
    /// <summary>
    /// Set false by RemoveBlip, after which Update skips the blip; SetBlip on an existing entry
    /// doesn't set it back.
    /// </summary>
    public bool BlipActive;
    /// <summary>
    /// Mirrors whether BlipObject is active, so SetActive is called only on changes.
    /// </summary>
    public bool BlipState;
    public GameObject BlipObject;

    public StoredBlipData(int inBlipID, Vector3 inBlipPos, int inBlipColor, GameObject inBlipObject)
    {
        BlipID = inBlipID;
        BlipPos = inBlipPos;
        BlipColor = inBlipColor;
        BlipState = false;
        BlipObject = inBlipObject;
        BlipActive = true;
    }
}

public class MeshRadar : MonoBehaviour
{
    public static MeshRadar Instance;
    private Quaternion DefaultRotation;

    public GameObject BlipTemplate;
    private List<bool> BlipStates;
    private List<StoredBlipData> BlipData;
    /// <summary>
    /// Range in world units at zoom 1; the actual range is ViewDistance * ZoomLevel.
    /// </summary>
    private float ViewDistance = 80;
    public float ZoomLevel = 1;
    public bool DoRotate;

    void Awake()
    {
        Instance = this;
        BlipStates = new List<bool>();
        BlipData = new List<StoredBlipData>();

        DefaultRotation = transform.localRotation;
    }

    /// <summary>
    /// Linear search returning the list index, or -1 when the ID is absent. SetBlip updates
    /// existing IDs, so each ID appears at most once.
    /// </summary>
    public int GetBlipID(int BlipID)
    {
        for (int i = 0; i < BlipData.Count; i++)
        {
            if (BlipData[i].BlipID == BlipID)
                return i;
        }

        return -1;
    }

    public void SetBlip(int BlipID, Vector3 Position, int BlipColor)
    {
        int TempBlipID = GetBlipID(BlipID);
        if (TempBlipID >= 0)
        {
            BlipData[TempBlipID].BlipColor = BlipColor;
            BlipData[TempBlipID].BlipPos = Position;
        }
        else
        {
            GameObject Blip = NGUITools.AddChild(gameObject, BlipTemplate);
            // Starts hidden; Update shows it once it qualifies.
            Blip.SetActive(false);
            BlipData.Add(new StoredBlipData(BlipID, Position, BlipColor, Blip));
        }
    }

    public void RemoveBlip(int BlipID)
    {
        int TempBlipID = GetBlipID(BlipID);
        if (TempBlipID >= 0)
        {
            // Hides the sprite but keeps the record, so list indexes stay stable.
            SetBlipStateAtPos(false, TempBlipID);
            BlipData[TempBlipID].BlipActive = false;
        }
    }

    public void ClearBlips()
    {
        for (int i = 0; i < BlipData.Count; i++)
        {
            RemoveBlip(BlipData[i].BlipID);
            Destroy(BlipData[i].BlipObject);
        }

        BlipData.Clear();
    }

    void SetBlipState(bool Active, int ID)
    {
        SetBlipStateAtPos(Active, GetBlipID(ID));
    }

    /// <summary>
    /// ID here is a list index; indexes at or past Count are ignored.
    /// </summary>
    void SetBlipStateAtPos(bool Active, int ID)
    {
        if (BlipData.Count <= ID)
            return;

        if (BlipData[ID].BlipState == Active)
            return;

        BlipData[ID].BlipObject.SetActive(Active);
        BlipData[ID].BlipState = Active;
    }

    void Update()
    {
        // Update needs Motorcycle_Controller.Instance to exist every frame.
        Vector3 PlanePosition = Motorcycle_Controller.Instance.transform.position;
        Quaternion PlaneRotation = Motorcycle_Controller.Instance.transform.rotation;
        float SinVal = 0;
        float CosVal = 0;
        if (DoRotate)
        {
            // The rotation coefficients are computed once per frame and shared by all blips.
            SinVal = Mathf.Sin(PlaneRotation.eulerAngles.y * Mathf.Deg2Rad);
            CosVal = Mathf.Cos(PlaneRotation.eulerAngles.y * Mathf.Deg2Rad);
        }

        for (int i = 0; i < BlipData.Count; i++)
        {
            if (!BlipData[i].BlipActive)
                continue;

            float TempViewDistance = Vector3.Distance(PlanePosition, BlipData[i].BlipPos);
            // For example, at ZoomLevel 1.5 the range is 120 units.
            if (TempViewDistance <= ViewDistance * ZoomLevel)
            {
                SetBlipStateAtPos(true, i);

                Vector3 TempDirection = (BlipData[i].BlipPos - PlanePosition).normalized;
                // Drops height and divides the distance by zoom. A blip 60 units away at zoom 1.5
                // lands 40 units out, and 120 units maps to 80, so the radar edge stays at 80 at
                // every zoom.
                Vector2 BlipPos = new Vector2((TempDirection * (TempViewDistance / ZoomLevel)).x,
                        (TempDirection * (TempViewDistance / ZoomLevel)).z);
                if (DoRotate)
                {
                    float tpx = BlipPos.x;
                    float tpy = BlipPos.y;
                    // Standard 2D rotation of the offset by the player's yaw.
                    BlipPos.x = (CosVal * tpx) - (SinVal * tpy);
                    BlipPos.y = (SinVal * tpx) + (CosVal * tpy);
                }

				BlipData[i].BlipObject.transform.localPosition = BlipPos;


                UISprite sprite = BlipData[i].BlipObject.GetComponent<UISprite>();
                switch (BlipData[i].BlipColor)
                {
                    case 0:
                        sprite.spriteName = "dot_white";
                        sprite.depth = 2;
                        // Size is 17 / zoom rounded, giving 34 at zoom 0.5, 17 at 1 and 11 at 1.5.
                        sprite.width = Mathf.RoundToInt(17 / ZoomLevel);
                        sprite.height = Mathf.RoundToInt(17 / ZoomLevel);
                        sprite.color = Color.gray;
                        break;
                    case 1:
                        sprite.spriteName = "dot_white";
                        sprite.depth = 2;
                        sprite.width = Mathf.RoundToInt(17 / ZoomLevel);
                        sprite.height = Mathf.RoundToInt(17 / ZoomLevel);
						sprite.color = Color.green;
                        break;
                    case 2:
                        sprite.spriteName = "dot_white";
                        sprite.depth = 2;
                        sprite.width = Mathf.RoundToInt(17 / ZoomLevel);
                        sprite.height = Mathf.RoundToInt(17 / ZoomLevel);
                        sprite.color = Color.yellow;
						break;
                }
            }
            else if ((BlipData[i].BlipColor == 1 || BlipData[i].BlipColor == 2))
            {
                SetBlipStateAtPos(true, i);

                Vector3 TempDirection = (BlipData[i].BlipPos - PlanePosition).normalized;
                // ViewDistance * ZoomLevel / ZoomLevel equals ViewDistance, so these blips always
                // sit 80 units from the centre, matching the in-range edge.
                Vector2 BlipPos = new Vector2((TempDirection * (ViewDistance * ZoomLevel / ZoomLevel)).x,
                        (TempDirection * (ViewDistance * ZoomLevel / ZoomLevel)).z);
                if (DoRotate)
                {
                    float tpx = BlipPos.x;
                    float tpy = BlipPos.y;
                    BlipPos.x = (CosVal * tpx) - (SinVal * tpy);
                    BlipPos.y = (SinVal * tpx) + (CosVal * tpy);
                }

				BlipData[i].BlipObject.transform.localPosition = BlipPos;


                UISprite sprite = BlipData[i].BlipObject.GetComponent<UISprite>();
                switch (BlipData[i].BlipColor)
                {
                    case 0:
                        sprite.spriteName = "dot_white";
                        sprite.depth = 2;
                        sprite.width = Mathf.RoundToInt(17 / ZoomLevel);
                        sprite.height = Mathf.RoundToInt(17 / ZoomLevel);
                        sprite.color = Color.gray;
                        break;
                    case 1:
                        sprite.spriteName = "dot_white";
                        sprite.depth = 2;
                        sprite.width = Mathf.RoundToInt(17 / ZoomLevel);
                        sprite.height = Mathf.RoundToInt(17 / ZoomLevel);
                        sprite.color = Color.green;
                        break;
                    case 2:
                        sprite.spriteName = "dot_white";
                        sprite.depth = 2;
                        sprite.width = Mathf.RoundToInt(17 / ZoomLevel);
                        sprite.height = Mathf.RoundToInt(17 / ZoomLevel);
                        sprite.color = Color.yellow;
                        break;
                }
            }
            else
            {
                // Out-of-range gray blips are hidden.
                SetBlipStateAtPos(false, i);
            }
        }
    }

    /// <summary>
    /// Zoom steps by 0.5, so from the default of 1 it moves between 0.5, 1 and 1.5; larger values
    /// show a wider area with smaller dots.
    /// </summary>
    public void ZoomOut()
    {
        if (ZoomLevel < 1.5f)
            ZoomLevel += 0.5f;
    }

    public void ZoomIn()
    {
        if (ZoomLevel > 0.5f)
            ZoomLevel -= 0.5f;
    }
}
