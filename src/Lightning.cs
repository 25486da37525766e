using UnityEngine;

public class Lightning : MonoBehaviour
{
	
	public AudioClip[] strikeSound = new AudioClip[5];
	
	/// <summary>
	/// Each row lists the times in seconds after a strike when a flash is added; the row is chosen
	/// at random per strike.
	/// </summary>
	private float[][] impulse = 
		new float[][] 
		{ 
				new float[] { 0.4f, 0.9f }, 
				new float[] { 0.6f, 1.5f }, 
				new float[] { 0.3f, 1.2f, 2.5f }, 
				new float[] { 0.2f, 0.4f, 0.6f, 0.8f }, 
				new float[] { 0.4f, 0.5f, 0.51f } 
		};
	
	private static float LIGHTNING_RATE = 6.0f;
	private static float IMPULSE_DECAY_RATE = 0.8f;
	
	private float lastStrike;
	private Color ambientColor;
	private Color strikeColor;
	private int strikeIndex;
	private int impulseIndex;
	
	private float intensity;
	
	void Start()
	{
		lastStrike = 0;
		ambientColor = RenderSettings.ambientLight;
	}
	
	void Update()
	{
		// begin a new lightning sequence
		if (lastStrike > LIGHTNING_RATE)
		{
			lastStrike = 0;
			// This static field is rewritten, so every Lightning instance shares the next interval
			// of 6 to 12 seconds.
			LIGHTNING_RATE = Random.Range(6.0f, 12.0f);
			// play sound sequence
			AudioSource.PlayClipAtPoint(strikeSound[strikeIndex], Vector3.zero);

			impulseIndex = 0;
			// The int overload leaves out its upper bound, so the index runs from 0 to 4 and fits
			// both arrays.
			strikeIndex = Random.Range(0, impulse.Length);
		}
		
		else
		{
			if (impulseIndex < impulse[strikeIndex].Length && lastStrike > impulse[strikeIndex][impulseIndex])
			{
				impulseIndex++;
				intensity += 2f;
			}
			
			// adjust the lightnings intensity
			strikeColor.r = intensity * 0.4f;
			strikeColor.g = intensity * 0.7f;
			strikeColor.b = intensity;
			light.color = ambientColor + strikeColor;
			// Decay runs every frame, so flash length depends on frame rate; at 60 fps a flash of
			// 2 falls below 0.01 in about 24 frames.
			intensity *= IMPULSE_DECAY_RATE;
			lastStrike += Time.deltaTime;
		}
		
	}
}
