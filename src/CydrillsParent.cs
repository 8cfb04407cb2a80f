/*
 * Destroys this group object as soon as every child it held at Start has been destroyed.
 */
using UnityEngine;

public class CydrillsParent : MonoBehaviour {

    Transform[] children;

	// Use this for initialization
	void Start () {
        children = GetComponentsInChildren<Transform>();
	}
	
	// Update is called once per frame
	void Update () {
        bool alive = StayAlive(children);
        if( alive == false) {
            Destroy(gameObject);
        }
	}

    private bool StayAlive(Transform[] args) {
        // Index 0 is the parent's own transform, hence i starts at 1; destroyed children test
        // false.
        for (int i = 1; i < args.Length; i++) {
            if(args[i]) {
                return true;
            }
        }
        return false;
    }
}
