/*
 * Fades its sprite in from transparent at start. When an object tagged Player enters its trigger,
 * it fades back out over about a second, moves that object to (0, -1.031) and destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Zones : MonoBehaviour {

	private BoxCollider2D box;
	private SpriteRenderer sr;
	
	void Start ()
	{
		box = GetComponent<BoxCollider2D>();
		sr = GetComponent<SpriteRenderer>();

		sr.color = new Color (1f, 1f, 1f, 0f);
		StartCoroutine("FadeIn");
	}
	
	void Update ()
	{
	}

	void OnTriggerEnter2D(Collider2D collision)
	{
		if(collision.gameObject.tag == "Player")
		{
			StartCoroutine("FadeOut", collision.gameObject);
		}
	}

	private IEnumerator FadeIn()
	{
		// Alpha steps from 0 to 0.9 in tenths, so the sprite stops just short of opaque; FadeOut
		// starts from 1.0.
		for(int i = 0; i < 10; i++)
		{
			sr.color = new Color (1f, 1f, 1f, 0.1f * i);
			yield return new WaitForSeconds (0.1f);
		}
	}

	private IEnumerator FadeOut(GameObject player)
	{
		for(int i = 10; i >= 0; i--)
		{
			sr.color = new Color (1f, 1f, 1f, 0.1f * i);
			yield return new WaitForSeconds (0.1f);
		}
		player.transform.position = new Vector2(0f, -1.031f);
		Destroy(gameObject);
	}
}
