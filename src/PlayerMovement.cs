/*
 * Handles the player's click-to-move walking, stone throwing, damage and end states. A left click
 * sets a ground target that FixedUpdate walks toward. Space or a right click starts the throw
 * animation, whose event calls ThrowStone to launch a stone at the clicked point. Stones become
 * available only after EnableStones, which MusicController sends when the player comes near, and
 * from then on the player runs instead of walking. Ouch shrinks the player until it dies, and
 * YouWin, sent by WinCondition, shows the win text and removes the player.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
	public GameObject lightPrefab;
	Vector3 target;
	Vector3 throwPoint;

	public GameObject stonesText;
	private bool canThrowStones = false;
	private int stonesLeft = 0;

	public GameObject deathCamera;
	public GameObject deathText;
	public AudioClip deathSound;

	private bool dying = false;

	public GameObject winText;

	public Transform ground;

	private bool throwing = false;
	
	void Start()
	{
		target = transform.position;
		animation.wrapMode = WrapMode.Loop;
		animation["idle"].wrapMode = WrapMode.Loop;
		animation["walk"].speed = 1.5f;
		animation["run"].speed = 1.5f;
		animation["throw"].wrapMode = WrapMode.Once;
		animation["death"].wrapMode = WrapMode.Once;

		AnimationEvent animEvent = new AnimationEvent();
		animEvent.functionName = "ThrowStone";
		animEvent.time = 0.5f;
		// The event makes the throw clip call ThrowStone on this object 0.5 s into the throw.
		animation["throw"].clip.AddEvent(animEvent);
	}
	
	void EnableStones()
	{
		canThrowStones = true;
		stonesLeft = 5;
		if(stonesText)
		{
			stonesText.active = true;
			stonesText.guiText.text = "Stones left: " + stonesLeft;
		}
	}
	
	void ThrowStone(AnimationEvent thisAnimEvent)
	{
		if(canThrowStones && stonesLeft > 0)
		{	
			Debug.Log("Throwin' a stone");
			GameObject stone = Instantiate(lightPrefab, transform.position + Vector3.up * 5, transform.rotation) as GameObject;
			stone.transform.parent = transform.parent;
			
			// The stone gets the throw point through the Throw message, which StoneScript handles
			// by arcing to it over one second.
			stone.SendMessage("Throw", throwPoint);
	
			stonesLeft--;
			if(stonesText)
			{
				stonesText.guiText.text = "Stones left: " + stonesLeft;
			}
		}
	}

	void Ouch()
	{
		if(dying) 
			return;

		// Each hit takes 0.001 off every axis, so from a scale of 1 it takes about 700 hits to
		// drop below 0.3.
		transform.localScale -= Vector3.one * 0.001f;
		if(transform.localScale.x < 0.3f)
		{
			dying = true;
			// This swaps the main camera for the death camera; Update finishes the death once the
			// animation ends.
			Camera.main.gameObject.active = false;
			deathCamera.active = true;

			if(deathSound)
				AudioSource.PlayClipAtPoint(deathSound, Vector3.zero);

			animation.Play("death");
		}
	}

	void YouWin()
	{
		if(winText)
		{
			winText.active = true;
		}

		Destroy(this.gameObject);
	}

	void AudioDecay()
	{
		// This runs each frame while throwing and while idle. It lowers the volume by 2 per
		// second, so from 0.5 it reaches zero in 0.25 s, then the clip stops.
		if(audio.volume > 0)
		{
			audio.volume -= Time.deltaTime * 2;
		}
		else
		{
			audio.Stop();
		}
	}

	void Update()
	{
		if(dying)
		{
			// wait til our animation is done running
			if(animation.IsPlaying("death"))
				return;

			if(deathText) 
				deathText.active = true;

			gameObject.active = false;
			// A timeScale of 0 freezes all time-based movement from here on.
			Time.timeScale = 0;
		}

		if(throwing)
		{
			AudioDecay();
			return;
		}
		
		// Search for left/right mouse click
		if(Input.GetKeyDown(KeyCode.Space) || Input.GetMouseButtonDown(1))
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit = new RaycastHit();
			if (Physics.Raycast (ray, out hit))
			{
				throwPoint = hit.point;		
				// Resetting target cancels any walk in progress. throwing then blocks input until
				// FixedUpdate sees that the throw animation has ended.
				target = transform.position;
				transform.LookAt(throwPoint);
				animation.CrossFade("throw");
				throwing = true;
			}
		}
	
		if(Input.GetMouseButtonDown(0))
		{
			// if left we find out the right movement point and then move the player to that point
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit = new RaycastHit();
			if (Physics.Raycast (ray, out hit))
			{
				Vector3 localPoint = ground.InverseTransformPoint(hit.point);
			
				// Only hits within 4 units of the ground's origin along its local x and z become
				// move targets; other hits are ignored.
				if(Mathf.Abs(localPoint.x) < 4f && Mathf.Abs(localPoint.z) < 4f)
				{
					target = hit.point;
				}
			}
		}
		else if(Input.GetMouseButtonDown(1))
		{
		}
		
		// Keep the player out of tree altogether
		foreach(Transform t in GameObject.Find("Trees").transform)
		{
			Vector3 dist = transform.position - t.position;
			// Within 10 units of a tree, the player is set exactly 10 units away along the same
			// line.
			if(dist.sqrMagnitude < 100)
			{
				dist.Normalize();
				dist *= 10;
				transform.position = t.position + dist;
			}
		}
	}
	
	void FixedUpdate()
	{
		if(dying) 
			return;

		if(!animation.IsPlaying("throw"))
		{
			throwing = false;

			// update movement point on every update so that we can be charged to it
			Vector3 dist = target - transform.position;
			dist.y = 0;
			// Within 1 unit of the target the player counts as arrived and idles.
			if(dist.magnitude > 1f)
			{
				float moveSpeed = 10;
				if(canThrowStones == false)
				{
					animation.CrossFade("walk");
					audio.pitch = 1;
				}
				else
				{
					animation.CrossFade("run");
					// Once stones are enabled the player runs at 20 units per second, with the
					// footstep clip pitched up.
					moveSpeed *= 2;
					audio.pitch = 2;
				}

				dist.Normalize();
				transform.LookAt(target);
				transform.position += dist * Time.deltaTime * moveSpeed;

				if(audio.isPlaying)
				{
					// The footstep clip fades in by 1 per second up to 0.5.
					if(audio.volume < 0.5f)
					{
						audio.volume += Time.deltaTime;
					}
				}
				else
				{
					audio.Play();
				}
			}
			else
			{
				animation.CrossFade("idle");
				AudioDecay();
			}
		}
	}
}
