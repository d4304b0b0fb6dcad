/*
 * Plays the close animation, waits 0.3 seconds for it, then loads the scene with build index 1.
 */
using System.Collections;
using UnityEngine;

public class openingscript : MonoBehaviour
{
	public Animator anim;

	public void close() {
		StartCoroutine(FadeOutAndLoad());
	}

	public IEnumerator FadeOutAndLoad()
	{
		anim.SetTrigger("close");

        yield return new WaitForSeconds(.3f);
        
        Application.LoadLevel(1);
	}
}
