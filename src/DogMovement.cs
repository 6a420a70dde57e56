/*
 * Walks a sprite back and forth over 2 units, flipping it for each leg, and pauses it for a random
 * idle spell whenever its countdown runs out.
 */
using UnityEngine;
using System.Collections;

public class DogMovement : MonoBehaviour
{
	public Sprite defaultDogSprite;
	public float Timer = 5;

	// Use this for initialization
IEnumerator Start()
{
	
    Vector3 pointA = transform.position;
    Vector3 pointB = transform.position + new Vector3(2f, 0f, 0f);
    while (true)
    {
			transform.localRotation = Quaternion.Euler(0, 0, 0);
        yield return StartCoroutine(MoveObject(transform, pointA, pointB, 2.2f));
			transform.localRotation = Quaternion.Euler(0, 180, 0);
        yield return StartCoroutine(MoveObject(transform, pointB, pointA, 2.2f));
    }
}

	IEnumerator MoveObject(Transform thisTransform, Vector3 startPos, Vector3 endPos, float time)
    {
        var i = 0.0f;
        // With 2.2 s, i grows by deltaTime / 2.2 per frame, so a leg takes about 2.2 s of walking
        // time.
        var rate = 1.0f / time;
        while (i < 1.0f)
        {
			Timer -=Time.deltaTime;
			if (Timer > 0)
			{
				i += Time.deltaTime * rate;
				thisTransform.position = Vector3.Lerp(startPos, endPos, i);
				yield return null;
			} 
			else 
			{
				GetComponent<SpriteRenderer> ().sprite = defaultDogSprite;
				GetComponent<Animator> ().enabled = false;
				// Pauses 0 to 9 whole seconds without advancing i, so the walk resumes from the
				// same point.
				yield return new WaitForSeconds (Random.Range (0, 10));
				GetComponent<Animator> ().enabled = true;
				Timer = Random.Range (0, 10);

			
		}
	}
}
}
