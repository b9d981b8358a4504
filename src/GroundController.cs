using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Builds the endless road from room prefabs placed along z, adding rooms ahead of this object and
/// destroying them behind it.
/// </summary>
public class GroundController : MonoBehaviour
{
    /*Level channging logic*/
    public GameObject[] availableRooms;    // 1

    public GameObject[] Mode1Rooms;
    public GameObject[] Mode2Rooms;
    public GameObject[] Mode3Rooms;

    public List<GameObject> currentRooms;  // 2

    private float screenWidthInPoints;     // 3

    public GameObject MyCurrentRoom;
    int i;

    private void AddRoom(float farhtestRoomEndX)  //1
    {
        int randomRoomIndex = Random.Range(0, availableRooms.Length);            // 2

        GameObject room = (GameObject)Instantiate(availableRooms[randomRoomIndex]);  // 3
       
        // Placement width is the floor z-scale plus 196.45. A scale of 100 puts the centre 148.225
        // past the previous end.
        float roomWidth = room.transform.FindChild("floor").localScale.z + 196.45f;    // 4

        float roomCenter = farhtestRoomEndX + roomWidth * 0.5f;                  // 5
        room.transform.position = new Vector3(0, 0, roomCenter);   // 6
        currentRooms.Add(room);
        i++;
    }

    private void GenerateRoomIfRequired()  // 2
    {
        List<GameObject> roomsToRemove = new List<GameObject>();                   // 1
        bool addRooms = true;                                                      // 2
        // All positions below are z values despite the X names.
        float playerX = transform.position.z;                                      // 3
        float removeRoomX = playerX - screenWidthInPoints;                         // 4
        float addRoomX = playerX + screenWidthInPoints;                            // 5
        // With no rooms this stays 0, so the first room is placed just past z 0.
        float farhtestRoomEndX = 0;                                                // 6
        foreach (var room in currentRooms)                                         // 7
        {
            float roomWidth = room.transform.FindChild("floor").localScale.z;           // 8
            float roomStartX = room.transform.position.z - (roomWidth * 0.5f);     // 9
            float roomEndX = roomStartX + roomWidth;                               // 10
            if (roomStartX > addRoomX)                                             // 11
                addRooms = false;
            // Rooms are collected here and removed after the loop, since a List cannot change
            // during foreach.
            if (roomEndX < removeRoomX)                                            // 12
                roomsToRemove.Add(room);
            farhtestRoomEndX = Mathf.Max(farhtestRoomEndX, roomEndX);              // 13
        }

        foreach (var room in roomsToRemove)                                        // 14
        {
            currentRooms.Remove(room);                                             // 15
            Destroy(room);                                                         // 16
        }

        // At most one room is added per FixedUpdate.
        if (addRooms)                                                              // 17
            AddRoom(farhtestRoomEndX);
    }

    // Use this for initialization
    void Start()
    {
        // Only GameMode 1 to 3 swap the room set; any other value keeps the Inspector set.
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


        // With orthographic size 5 and aspect 16:9, the look-ahead is about 17.8 units.
        float height = 2.0f * Camera.main.orthographicSize;  // 1
        screenWidthInPoints = height * Camera.main.aspect;   // 2
    }

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.C))
            {
            availableRooms = null;
            availableRooms = Mode2Rooms;
        }
    }

    void FixedUpdate()
    {
        GenerateRoomIfRequired();  // 3
    }
}
