using UnityEngine;

/// <summary>
/// Holds sprite size and the graffiti flag. Start and Update do nothing.
/// </summary>
public class DecorationObject : MonoBehaviour 
{
	public Vector2 spriteDimensions;
	public bool isGraffiti = false; // whether this DecObj can be replaced by graffitti

	void Start () 
	{
	
	}
	
	void Update () 
	{
	
	}
}
