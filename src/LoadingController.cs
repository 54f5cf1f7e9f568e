using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LoadingController : MonoBehaviour
{
	[SerializeField]
	public GameObject[] loading_animation;

	[SerializeField]
	public Text txtTips;

	string[] tips = new string[]
	{
		"Developer Game ini ganteng-ganteng loh",
		"Pesen minum es teh tawar aja..\n karena yang manis lum tentu setia dan menerima apa adanya..",
		"Kunci kesuksesan adalah Key Of Success",
		"Persamaan Martabak dan Jomblo adalah sama-sama dikacangin",
		"Zombie selalu menyerang secara berkelompok..\n kalo sendiri namanya Zomblo",
		"Jomblo terjadi bukan hanya karena niat pelakunya.. melainkan emang belum laku aja"
	};

	/// <summary>
	/// Picks a new tip each time the loading screen is enabled, any of them alike.
	/// </summary>
	public void OnEnable()
	{
		txtTips.text = tips[UnityEngine.Random.Range(0, tips.Count())];
	}
}
