using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Blink : MonoBehaviour {

	Text text;

	// Use this for initialization
	void Start ()
	{
		text = GetComponent<Text>();
		StartCoroutine("Flash");
	}

	/// <summary>
	/// Text is hidden for one second and then shown for one second, repeating for as long as the
	/// object lives.
	/// </summary>
	IEnumerator Flash()
	{
		yield return new WaitForSeconds(1f);
		text.enabled = false;
		yield return new WaitForSeconds(1f);
		text.enabled = true;
		// Each cycle starts a new coroutine, and this one ends when it does.
		StartCoroutine("Flash");
	}

	// Update is called once per frame
	void Update () {
		
	}
}
