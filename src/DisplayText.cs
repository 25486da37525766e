/*
 * Moves the GUI text down by half the screen less 40 pixels. It shows the text once delay runs
 * out, then deactivates the object after displayTime more seconds.
 */
using UnityEngine;

public class DisplayText : MonoBehaviour 
{
	public float delay = 0;
	public float displayTime = 5.0f;

	void Start()
	{
		if(guiText)
		{
			guiText.pixelOffset = new Vector2(0f, (-Screen.height/2 + 40));
		}
	}

	void Update()
	{
		if(guiText)
		{
			delay -= Time.deltaTime;

			if(delay <= 0.0f)
			{
				guiText.enabled = true;
				displayTime -= Time.deltaTime;

				if(displayTime < 0)
				{
					gameObject.active = false;
				}
			}
		}
	}
}
