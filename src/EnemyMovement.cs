/*
 * Drives one enemy, which grows in on spawn, steers by summing pulls and pushes from the siblings
 * under its parent, and attacks what it touches. Touching the player sends Ouch, three times per
 * step for enemies with an evolvedSpecies prefab. Such an enemy collects touched non-stone objects
 * in clump. With three or more collected and a stone touched, it spawns the evolved prefab,
 * destroys the stone and sends DieBitch to itself and the clump. DieBitch sets dying, after which
 * the enemy only shrinks until it is destroyed.
 */
using UnityEngine;
using System.Collections;

public class EnemyMovement : MonoBehaviour 
{ 
	public GameObject evolvedSpecies;
	Transform target = null;
	bool trackingPlayer = false;
	Vector3 vel = new Vector3();
	ArrayList clump;
	Vector3 targetScale;
	bool dying;
	
	void Start()
	{
		targetScale = transform.localScale;
		transform.localScale = Vector3.one * 0.1f;
		animation["walk"].speed = 3;
		animation.Play("walk");

		clump = new ArrayList();
	}
	
	void DieBitch()
	{
		dying = true;
	}
	
	void FixedUpdate () 
	{
		if(dying)
		{
			// The enemy shrinks 2 units per second, so from a scale of 1 it passes below 0.1 after
			// about 0.45 s.
			transform.localScale -= Vector3.one * Time.deltaTime * 2; 
			if(transform.localScale.x < 0.1f)
			{
				Destroy(transform.gameObject);
				return;
			}
		}
		else
		{
			// scale from 0->1. Only do while the scale is still less than target
			if(transform.localScale.x < targetScale.x)	
			{	
				transform.localScale += Vector3.one * Time.deltaTime; 
			}

			bool animating = false;
			// find no nearby enemies
			Vector3 p = transform.position;
			Vector3 force = Vector3.zero;
			foreach(Transform t in transform.parent)
			{
				if(!t) 
					continue;
				
				GameObject obj = t.gameObject;
				if(obj != transform.gameObject)
				{
					Vector3 otherPos = obj.transform.position;
					
					Vector3 dist = otherPos - p;
					float mag = dist.magnitude;
					
					float scalar = 0;
					
					// Enemies push away only within 10 units, stones pull hardest and the player
					// pulls; other tags add nothing.
					if(obj.CompareTag("Enemy"))
					{
						if(mag < 10f)
						{
							scalar = -20;
						}
					}
					else if(obj.CompareTag("Stone"))
						scalar = 100;
					else if( obj.CompareTag("Player"))
						scalar = 10;
					
					if(mag > 2)
					{
						animating = true;
						
						dist.Normalize();
						// The pull's length becomes scalar/mag, so it weakens with distance: a
						// stone 20 units away adds 100/20 = 5.
						dist *= scalar/mag;
						
						force += dist;
						// This reads as (evolvedSpecies && mag > 15) || mag > 20, so evolving
						// enemies walk beyond 15 units and others beyond 20. The last sibling
						// checked decides the animation.
						if(evolvedSpecies && mag > 15f || mag > 20f)
							animation.CrossFade("walk");
						else
							animation.CrossFade ("attack");
					}
					else
					{
						animation.CrossFade("attack");
						if(obj.CompareTag("Player") && obj.active)
						{
							if(evolvedSpecies)
							{
								for(int i = 0; i < 3; ++i)
								{
									obj.SendMessage("Ouch");
								}
							}
							else
							{
								obj.SendMessage("Ouch");
							}
						}
						
						if(evolvedSpecies)
						{
							if(!obj.CompareTag("Stone"))
							{
								if(clump.IndexOf(obj) == -1)
								{
									clump.Add(obj);
								}
							}
							
							if(clump.Count >= 3 && obj.CompareTag ("Stone"))
							{
								GameObject spawned = Instantiate(evolvedSpecies, transform.position, transform.rotation) as GameObject;
								if(spawned)
								{
									Destroy(obj);
									spawned.transform.parent = transform.parent;

									SendMessage("DieBitch");
									
									for(int i = 0; i < clump.Count; ++i)
									{
										GameObject member = clump[i] as GameObject;
										if(member)
											member.SendMessage("DieBitch");
									}
									return;
								}
							}
						}
					}
				}
			}

			// With no sibling beyond 2 units the force is zero, and it stays zero after Normalize.
			force.Normalize();
			// The int Range overload excludes its upper bound, so the speed is 15 to 29 for
			// evolving enemies and 10 to 19 otherwise, redrawn each step.
			if(evolvedSpecies)
				force *= Random.Range(15, 30);
			else
				force *= Random.Range(10, 20);
			
			// vel moves a deltaTime fraction of the way toward force each step, which smooths
			// turns; clearing y keeps the enemy on the ground plane.
			vel += (force - vel) * Time.deltaTime;
			vel.y = 0;
			transform.position += vel * Time.deltaTime;
			
			// keep me out of the trees
			foreach(Transform t in GameObject.Find("Trees").transform)
			{
				Vector3 dist = transform.position - t.position;
				// Within 10 units of a tree (squared distance 100) the enemy is set exactly 10
				// units away along the same line.
				if(dist.sqrMagnitude < 100)
				{
					dist.Normalize();
					dist *= 10;
					transform.position = t.position + dist;
				}
			}
				
			// The enemy turns only when some sibling was beyond 2 units, so an enemy in contact
			// keeps its facing.
			if(animating)
			{
				transform.LookAt(transform.position + vel);
			}
		}
	}
}
