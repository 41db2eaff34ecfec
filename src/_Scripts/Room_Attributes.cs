/*
 * Stores the rectangle, height and style type of one room, plus an index set and read through two
 * methods.
 */
using UnityEngine;

public class Room_Attributes : MonoBehaviour {

    public enum roomTypes
    {
        industrial_brown,
        industrial_blue,
        lab_blue,
        /// <summary>
        /// As the last member, this casts to the count of the real room types, here 3.
        /// </summary>
        NumberOfTypes
    }

    public Rect rectangle;
    public int height;

    public roomTypes roomType;

    private int roomIndex;

    public void SetRoomIndex(int i)
    {
        roomIndex = i;
    }

    public int GetRoomIndex()
    {
        return roomIndex;
    }
}
