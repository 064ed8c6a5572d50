using UnityEngine;
using System.Collections;

/// <summary>
/// Fades this sprite to half opacity while the player is inside its trigger and back when the
/// player leaves.
/// </summary>
public class Opacity_script : MonoBehaviour
{
	[SerializeField]
	private float duration = 0.2f;
    private Transform player;
	private SpriteRenderer mysprite;

    void Awake()
	{
        player = GameObject.FindGameObjectWithTag("Player").transform;
		mysprite = GetComponent<SpriteRenderer>();
	}

	void OnTriggerEnter2D(Collider2D other){
		if(other.gameObject.tag == "Player"){
            // Fades are not stopped, so quick enter and exit can run both at once; the later one
            // ends last and sets its own alpha.
            StartCoroutine(FadeToHalf());
		}
	}

	void OnTriggerExit2D(Collider2D other){
		if(other.gameObject.tag == "Player"){
            StartCoroutine(FadeToFull());
		}
	}

	private IEnumerator FadeToHalf()
	{
		float time = 0;

		while(time < duration)
		{
			float alpha = Mathf.Lerp(1, 0.5f, time / duration);
			Color newColor = mysprite.color;
			newColor.a = alpha;
			mysprite.color = newColor; 
			time += Time.deltaTime;			
            yield return null;
		}

		// The loop stops short of t = 1, so the end alpha is set here.
		Color endColor = mysprite.color;
		endColor.a = 0.5f;
		mysprite.color = endColor;
    }

	private IEnumerator FadeToFull()
	{
		float time = 0;

		while(time < duration)
		{
			float alpha = Mathf.Lerp(0.5f, 1, time / duration);
			Color newColor = mysprite.color;
			newColor.a = alpha;
			mysprite.color = newColor; 
			time += Time.deltaTime;			
            yield return null;
		}

		// As above, the end alpha is set here.
		Color endColor = mysprite.color;
		endColor.a = 1;
		mysprite.color = endColor;
    }

}
