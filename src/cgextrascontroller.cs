/*
 * Drives a clickable CG viewer. A click on its 2D collider sets the animator's "click" bool for
 * half a second, hides the tap hint and blocks clicks for two seconds. On enable, the hint also
 * hides after two seconds. closeCG resets the animator to idle and tells the extras controller. It
 * also hides the confetti, moves every CG object to the origin and deactivates this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class cgextrascontroller : MonoBehaviour
{
    public Animator anim;

    public bool allowClick;
    BoxCollider2D bc;
    public GameObject[] cg;
    public GameObject tapToContinue;

    public extrasController ec;

    public GameObject confettiLena;

    // Use this for initialization
    void Start()
    {
        allowClick = true;
        anim = GetComponent<Animator>();
        bc = GetComponent<BoxCollider2D>();
    }

    void OnEnable()
    {
        StartCoroutine("waitToFadeTapToContinue");
    }

    void OnMouseDown()
    {
        if (allowClick)
        {
            nextCG();
            // Cleared here after nextCG has started waitToClickAgain, which sets it back to true
            // two seconds later.
            allowClick = false;
        }
    }

    public void nextCG()
    {
        anim.SetBool("click", true);
        StartCoroutine("waitClick");
        StartCoroutine("waitToClickAgain");
    }

    IEnumerator waitClick()
    {
        yield return new WaitForSeconds(0.5f);
        anim.SetBool("click", false);
        yield return null;
    }

    IEnumerator waitToClickAgain()
    {
        tapToContinue.SetActive(false);
        yield return new WaitForSeconds(2);
        allowClick = true;
        yield return null;
    }

    IEnumerator waitToFadeTapToContinue()
    {
        yield return new WaitForSeconds(2);
        tapToContinue.SetActive(false);
        yield return null;
    }

    public void playAnimation(string animString) {
        anim.Play(animString);
    }
    
    public void closeCG() {
        anim.Play("idle");
        // Set back at once so the next opening accepts a click without waiting for a pending
        // coroutine.
        allowClick = true;
        ec.waitToAllowClickCGDetail();
        confettiLena.SetActive(false);

        for (int a = 0; a < cg.Length; a++)
        {
            cg[a].transform.position = Vector3.zero;
        }

        // Re-enables the collider so OnMouseDown can fire again when the viewer is next shown.
        gameObject.GetComponent<BoxCollider2D>().enabled = true;

        gameObject.SetActive(false);
    }
}
