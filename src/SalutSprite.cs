/*
 * Plays a sprite animation once in a random colour at a random spot in front of the main camera,
 * then destroys itself after the last frame. It moves one frame per delay seconds of real time, so
 * it keeps running while timeScale is 0.
 */
using UnityEngine;

public class SalutSprite : MonoBehaviour
{
	public Sprite[] sprites;
	public float delay;
	
	int currentSprite;
	
	float size;
	Vector2 position;
	Rect rect;
	SpriteRenderer rend;
	float lastChangeTime;
	
	void Start () 
	{
		rend = GetComponent<SpriteRenderer>();
		transform.parent = Camera.main.transform;
		// Parented to the camera so it stays in view. Random.Range with ints excludes the max, so
		// z is 1 or 2.
		transform.localPosition = new Vector3(Random.Range(-0.5f, 0.5f), Random.Range(-0.5f, 0.5f), Random.Range(1, 3));
		rend.color = GetRandomColor();
	}
	
	void Update () 
	{
		if (currentSprite >= sprites.Length)
		{
			rend.sprite = null;
			Destroy(gameObject);
		}
		else
		{
			rend.sprite = sprites[currentSprite];
			if (lastChangeTime + delay < Time.realtimeSinceStartup)
			{
				currentSprite += 1;
				lastChangeTime = Time.realtimeSinceStartup;
			}
		}
	}
	
	Color GetRandomColor()
	{
		Color[] colors = new Color[]
		{
			Color.blue,
			Color.cyan,
			Color.green,
			Color.magenta,
			Color.red,
			Color.yellow,
			Color.white
		};
		
		return colors[Random.Range(0, colors.Length)];
	}
}
