/*
 * Plays the Animator's scrollingAnimation state each time the credits object is enabled.
 */
using DG.Tweening;
using UnityEngine;

public class creditsAnimationController : MonoBehaviour
{
	private Animator animator;

	private void OnEnable()
	{
		animator = GetComponent<Animator>();

		animator.Play("scrollingAnimation");
	}
}
