/*
 * Builds an endless track from prefab sections placed along z. Each FixedUpdate measures the
 * listed sections against this object's z. It destroys sections ending more than one screen width
 * behind and adds one random section past the farthest end when none starts more than a screen
 * width ahead. Start picks the section set from GameMode 1, 2 or 3; other values keep the
 * inspector array.
 */
using UnityEngine;
using System.Collections.Generic;

public class GroundController : MonoBehaviour
{
    /*Level channging logic*/
    public GameObject[] availableRooms;

    public GameObject[] Mode1Rooms;
    public GameObject[] Mode2Rooms;
    public GameObject[] Mode3Rooms;

    public List<GameObject> currentRooms;

    private float screenWidthInPoints;

    public GameObject MyCurrentRoom;
    /// <summary>
    /// Counted in AddRoom and not read anywhere in this class.
    /// </summary>
    int roomsAdded;

    private void AddRoom(float farthestRoomEndZ)
    {
        int randomRoomIndex = Random.Range(0, availableRooms.Length);

        GameObject room = Instantiate(availableRooms[randomRoomIndex]);
       
        // The spacing width adds 196.45 to the floor's z scale. With a scale of 100 and a farthest
        // end of 300, the center is 300 + 148.225 = 448.225.
        float roomWidth = room.transform.FindChild("floor").localScale.z + 196.45f;

        float roomCenter = farthestRoomEndZ + roomWidth * 0.5f;
        room.transform.position = new Vector3(0, 0, roomCenter);
        currentRooms.Add(room);
        roomsAdded++;
    }

    private void GenerateRoomIfRequired()
    {
        List<GameObject> roomsToRemove = new List<GameObject>();
        bool addRooms = true;
        float playerZ = transform.position.z;
        // The screen width in world units serves as the margin both behind and ahead of this
        // object.
        float removeRoomZ = playerZ - screenWidthInPoints;
        float addRoomZ = playerZ + screenWidthInPoints;
        // With an empty list the first section's start is placed at z 0.
        float farthestRoomEndZ = 0;
        foreach (var room in currentRooms)
        {
            float roomWidth = room.transform.FindChild("floor").localScale.z;
            float roomStartZ = room.transform.position.z - (roomWidth * 0.5f);
            float roomEndZ = roomStartZ + roomWidth;
            // A single section starting past the look-ahead is enough to stop adding, and at most
            // one is added per step.
            if (roomStartZ > addRoomZ)
                addRooms = false;
            if (roomEndZ < removeRoomZ)
                roomsToRemove.Add(room);
            farthestRoomEndZ = Mathf.Max(farthestRoomEndZ, roomEndZ);
        }

        // Removal runs in a second loop because removing from currentRooms inside its foreach
        // would throw.
        foreach (var room in roomsToRemove)
        {
            currentRooms.Remove(room);
            Destroy(room);
        }

        if (addRooms)
            AddRoom(farthestRoomEndZ);
    }

    // Use this for initialization
    void Start()
    {
        if (PlayerPrefs.GetInt("GameMode") == 1)
        {
           availableRooms = Mode1Rooms;
        }
        else
        {
            if (PlayerPrefs.GetInt("GameMode") == 2)
            {
               availableRooms = Mode2Rooms;
            }
            else
            {
                if (PlayerPrefs.GetInt("GameMode") == 3)
                {
                   availableRooms = Mode3Rooms;
                }
            }
        }


        float height = 2.0f * Camera.main.orthographicSize;
        // Orthographic size 5 with aspect 1.6 gives a height of 10 and a width of 16 units.
        screenWidthInPoints = height * Camera.main.aspect;
    }

    void Update()
    {
        // Pressing C swaps later sections to the Mode2Rooms set. Sections already placed stay.
        if(Input.GetKeyDown(KeyCode.C))
            {
            availableRooms = null;
            availableRooms = Mode2Rooms;
        }
    }

    void FixedUpdate()
    {
        GenerateRoomIfRequired();
    }
}
