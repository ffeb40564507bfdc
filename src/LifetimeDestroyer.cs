/*
 * Destroys its GameObject after LifeTime seconds of accumulated frame time.
 */
using UnityEngine;

public class LifetimeDestroyer : MonoBehaviour {
    public float LifeTime = 0;
    private float timer = 0;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // The test is strictly greater, so with LifeTime 0 the object still lives through its
        // first Update.
        if (timer > LifeTime)
        {
            Destroy(gameObject);
        }
        else
        {
            timer += Time.deltaTime;
        }
	}
}
