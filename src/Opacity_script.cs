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
            // Fades are not stopped, so quick enter and exit can run both at once and fight over
            // alpha.
            StartCoroutine(Alpha1());
		}
	}

	void OnTriggerExit2D(Collider2D other){
		if(other.gameObject.tag == "Player"){
            StartCoroutine(Alpha2());
		}
	}

	private IEnumerator Alpha1()
	{
		float time = 0;

		while(time < duration)
		{
			// The loop ends before t reaches 1, so the alpha may stop just short of 0.5.
			float alpha = Mathf.Lerp(1, 0.5f, time / duration);
			Color newColor = mysprite.color;
			newColor.a = alpha;
			mysprite.color = newColor; 
			time += Time.deltaTime;			
            yield return null;
		}
    }

	private IEnumerator Alpha2()
	{
		float time = 0;

		while(time < duration)
		{
			// As above, the alpha may stop just short of 1.
			float alpha = Mathf.Lerp(0.5f, 1, time / duration);
			Color newColor = mysprite.color;
			newColor.a = alpha;
			mysprite.color = newColor; 
			time += Time.deltaTime;			
            yield return null;
		}
    }

}
