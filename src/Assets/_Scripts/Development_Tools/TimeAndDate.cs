using UnityEngine;
using System;

public class TimeAndDate : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	/// <summary>
	/// Each call reads the local clock again, so separate day, month and year calls can straddle
	/// midnight.
	/// </summary>
	public int GetCurrentDay () {
		return DateTime.Now.Day;
	}
	
	public int GetCurrentMonth () {
		return DateTime.Now.Month;
	}
	
	public int GetCurrentYear () {
		return DateTime.Now.Year;
	}
}
