/*
 * Passes the logo screen's scene switch on to GameController.StateLogo_SwitchScene.
 */
using UnityEngine;

public class LogoController : MonoBehaviour
{
	public void SwitchScene()
	{
		GameController.Instance.StateLogo_SwitchScene();
	}
}
