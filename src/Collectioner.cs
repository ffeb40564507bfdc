/*
 * Counts collisions with objects carrying ObjectTag, destroying each one and spawning the optional
 * Explosion in its place, and switches the shared UserInterface to Win once the count reaches the
 * number of tagged objects found at Start.
 */
using UnityEngine;

public class Collectioner : MonoBehaviour {
    public GameObject Explosion;
    public string ObjectTag;
    public bool ShowInfo;

    public int TotalCount;
    public int CurrentCount;
	
    void Start () {
        // If no tagged objects exist at Start, TotalCount is 0 and the first Update declares a
        // win.
        TotalCount = GameObject.FindGameObjectsWithTag(ObjectTag).Length;
    }
	
	void Update () {
        if (ShowInfo)
        {
            UserInterface.Instance.LeftUpText = CurrentCount+"/"+TotalCount;
        }
	    if (CurrentCount >= TotalCount && UserInterface.Instance.Mode!=InterfaceMode.Win)
	    {
	        UserInterface.Instance.Mode = InterfaceMode.Win;
	    }
	}

    void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.tag==ObjectTag)
        {
            if (Explosion!=null)
            {
                Instantiate(Explosion, other.transform.position, other.transform.rotation);
            }
            CurrentCount++;
            Destroy(other.gameObject); 
        }
    }
}
