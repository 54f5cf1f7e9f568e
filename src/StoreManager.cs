using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.Events;
using UnityEngine.Purchasing;

#if UNITY_IOS
using UnityEngine.iOS;
#endif

public class StoreManager : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {

    }

}
