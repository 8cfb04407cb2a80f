/*
 * Keeps this trigger on its parent's position and, when it meets a collider whose parent's name
 * contains Cydrill, sends 10 damage to both parents.
 */
using System;
using UnityEngine;

public class CydrillChild : MonoBehaviour {

    private void Start() {

    }

    private void Update() {
        transform.position = gameObject.transform.parent.position;
    }

    private void OnTriggerEnter2D(Collider2D collision) {
        if (null != collision.gameObject.transform.parent && collision.gameObject.transform.parent.name.Contains("Cydrill")) {
            collision.gameObject.transform.parent.SendMessage("Damage", 10f);
            gameObject.transform.parent.SendMessage("Damage", 10f);
        }
    }

}
