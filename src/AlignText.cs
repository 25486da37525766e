/*
 * Shifts the GUI text half a screen toward the top-left, leaving a 10-pixel margin.
 */
using UnityEngine;

public class AlignText : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		if(guiText)
		{
			guiText.pixelOffset = new Vector2(-Screen.width / 2 + 10f, (Screen.height / 2 - 10f));
		}
		
	}
}
