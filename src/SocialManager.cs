using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.Events;

#if UNITY_IOS
using UnityEngine.iOS;
#endif

public class SocialManager : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
   
    }

}
