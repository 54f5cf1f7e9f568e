/*
 * Caches the sibling Animator in Awake so Play can start a state by name.
 */
using UnityEngine;

public class AnimatorReference : MonoBehaviour
{
    Animator animator;

    private void Awake()
    {
        animator = GetComponent<Animator>();
    }

    public void Play(string animationName)
    {
        animator.Play(animationName);
    }
}
