/*
 * Drives the extras menu. A front page (hal1) leads to a character gallery and a biography list,
 * and each of these has a detail page. Per-character event strings in the save data decide which
 * characters and which CGs are unlocked. The open methods switch which page objects are active.
 * Update maps Escape to the parent page, and closeExtras fades out through MainMenuController
 * before hiding the menu. openCG plays one CG and blocks further CG clicks until the gate field is
 * set again.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Selbetia.MainMenu;

public class extrasController : MonoBehaviour {
	/// <summary>
	/// Page roots. Each open method activates the page it names and deactivates the others it
	/// handles.
	/// </summary>
	public GameObject hal1, halGallery, halGalleryDetail, halBiodata, halBiodataDetail;

	/// <summary>
	/// Indexed by character in the order used by checkChar: 0 mita, 1 rika, 2 agnes, 3 lena. Start
	/// indexes btnBiodata with btnGallery's indexes, so it needs at least as many entries.
	/// </summary>
	public Button[] btnGallery, btnBiodata;

	/// <summary>
	/// Locked (Off) and unlocked (On) button art for each character, indexed like btnGallery.
	/// </summary>
	public Sprite[] btnGalleryOff, btnGalleryOn;
	public Sprite[] btnBiodataOff, btnBiodataOn;

	public Image imgBiodataBody;
	/// <summary>
	/// One animated figure per character. openBio activates only the one at the chosen index.
	/// </summary>
	public GameObject[] chibiBiodata;
	public Sprite[] charBiodata;
	public RectTransform contentBiodata;
	public TMP_Text txtName, txtDesc;

	/// <summary>
	/// Indexed by character * 4 + slot, so entries 0-3 belong to character 0, 4-7 to character 1,
	/// and so on.
	/// </summary>
	public Sprite[] cgThumbnailImg;
	public Sprite cgThumbnailImgBlank;
	/// <summary>
	/// Slot images and their buttons are paired by index. openGallery(int) loops over
	/// cgThumbnail.Length and uses the same index into cgThumbnailButton.
	/// </summary>
	public Image[] cgThumbnail;
	public Button[] cgThumbnailButton;

	public cgextrascontroller cgextras;

	public Button btnGalleryOpenPage, btnBiodataOpenPage;
	public GameObject tapToContinue;

	private SaveDataHelper SaveData;
	public Text debugText;
	/// <summary>
	/// Gate for openCG. openCG clears it when a CG opens. openGallery(int) sets it again, and so
	/// does the coroutine half a second after waitToAllowClickCGDetail.
	/// </summary>
	public bool allowToClickCGDetail;

	/// <summary>
	/// The character whose gallery detail page is open. openCG adds the slot number to galleryNo *
	/// 4 to find the flat CG index.
	/// </summary>
	private int galleryNo;

	void Start () {
		// Looks up the scene object named debugText by name, which replaces any reference assigned
		// in the inspector.
		debugText = GameObject.Find("debugText").GetComponent<Text>();
		// The menu always starts on the front page with the other pages hidden.
		hal1.SetActive(true);
		halGallery.SetActive(false);
		halBiodata.SetActive(false);
		halGalleryDetail.SetActive(false);

		this.SaveData = GameController.Instance.SaveData;
		// Both page buttons stay disabled while mitaEvent holds no text.
		btnGalleryOpenPage.interactable = btnBiodataOpenPage.interactable = !(this.SaveData.CurrentSaveData.mitaEvent == string.Empty);  //event 1 must clear cg

		for (int i = 0; i < btnGallery.Length; i++)
        {
			// A character's gallery button and biography button unlock together. checkChar returns
			// false for any index above 3, so extra buttons stay locked.
			bool status = checkChar(i);
			btnGallery[i].interactable = status;
			// The sprite follows the unlock state, so a locked button also looks locked.
			btnGallery[i].GetComponent<Image>().sprite = (status) ? btnGalleryOn[i] : btnGalleryOff[i];

			btnBiodata[i].interactable = status;
			btnBiodata[i].GetComponent<Image>().sprite = (status) ? btnBiodataOn[i] : btnBiodataOff[i];
		}
        
		// Shows the four event strings in the order mita, lena, rika, agnes, which differs from
		// the button order.
		debugText.text = this.SaveData.CurrentSaveData.mitaEvent + "-\n" + this.SaveData.CurrentSaveData.lenaEvent + "-\n" + this.SaveData.CurrentSaveData.rikaEvent + "-\n" + this.SaveData.CurrentSaveData.agnesEvent + "-\n";
	}
	
	public void openExtras()
    {
		hal1.SetActive(true);
		halGallery.SetActive(false);
		halBiodata.SetActive(false);
		halBiodataDetail.SetActive(false);
		halGalleryDetail.SetActive(false);
	}

	public void closeExtras()
    {
        // Walks three parents up to find MainMenuController. The page reset runs as the first
        // callback passed to fadingBlack, not immediately.
        transform.parent.parent.parent.GetComponent<MainMenuController>().fadingBlack(() =>
        {
            hideExtras();
        }, null, 0.75f, 0.75f);
	}

	/// <summary>
	/// Returns to the front page before deactivating the whole extras object, so the next time the
	/// object is enabled it shows hal1.
	/// </summary>
	private void hideExtras()
	{
		hal1.SetActive(true);
		halGallery.SetActive(false);
		halBiodata.SetActive(false);
		halBiodataDetail.SetActive(false);

		gameObject.SetActive(false);

		halGalleryDetail.SetActive(false);
	}

	/// <summary>
	/// Shows the biography list. Both detail pages are hidden so that Escape's order of checks
	/// finds the right page.
	/// </summary>
	public void openBiodata()
	{
		hal1.SetActive(false);
		halGallery.SetActive(false);
		halBiodata.SetActive(true);
		halBiodataDetail.SetActive(false);
		halGalleryDetail.SetActive(false);
	}

	/// <summary>
	/// Returns to the gallery list from its detail page.
	/// </summary>
	public void openGallery()
	{ 
		hal1.SetActive(false);
		halGallery.SetActive(true);
		halBiodata.SetActive(false);
		halGalleryDetail.SetActive(false);
	}
	
	/// <summary>
	/// Shows the thumbnail page for character i. Slot c takes its unlock flag and sprite from index
	/// i * 4 + c. For example, with i = 1, slot 0 is index 4, and checkCGOn tests it against
	/// rikaEvent[3].
	/// </summary>
	public void openGallery(int i)
	{
      
		hal1.SetActive(false);
		halGallery.SetActive(false);
		halBiodata.SetActive(false);
		halBiodataDetail.SetActive(false);
		halGalleryDetail.SetActive(true);

		galleryNo = i;

		Color cBlack = Color.black;
		Color cWhite = Color.white;

		for (int c = 0; c < cgThumbnail.Length; c++)
        {
			if (checkCGOn(i*4+c) == true)
            {
				cgThumbnail[c].sprite = cgThumbnailImg[i * 4 + c];
				cgThumbnailButton[c].interactable = true;
			}
			else
            {
				// A locked slot shows the shared blank sprite and cannot be pressed, so openCG
				// never receives its index.
				cgThumbnail[c].sprite = cgThumbnailImgBlank;
				cgThumbnailButton[c].interactable = false;
			}
        }

        // Opening a gallery page clears any CG lock left from an earlier view.
        allowToClickCGDetail = true;
    }

    /// <summary>
    /// A character counts as unlocked once its event string has text and is not "0000". So "0010"
    /// unlocks the character, while "0000" or an empty string keeps it locked.
    /// </summary>
    private bool checkChar(int index)
    {
        bool result = false;
        switch (index)
        {
            case 0:
                result = (this.SaveData.CurrentSaveData.mitaEvent.Length > 0 && this.SaveData.CurrentSaveData.mitaEvent != "0000");
                break;
            case 1:
                result = (this.SaveData.CurrentSaveData.rikaEvent.Length > 0 && this.SaveData.CurrentSaveData.rikaEvent != "0000");
                break;
            case 2:
                result = (this.SaveData.CurrentSaveData.agnesEvent.Length > 0 && this.SaveData.CurrentSaveData.agnesEvent != "0000");
                break;
            case 3:
                result = (this.SaveData.CurrentSaveData.lenaEvent.Length > 0 && this.SaveData.CurrentSaveData.lenaEvent != "0000");
                break;
        }
        return result;
    }

	/// <summary>
	/// Maps a flat CG index to one character of an event string, read from the right. In each group
	/// of four, the first CG checks position 3 and the fourth checks position 0. For example,
	/// "0001" unlocks only the first CG of that character. Indexes outside 0-15 return false.
	/// </summary>
	private bool checkCGOn(int index)
    {
		bool result = false;
		switch (index)
        {
			case 0:
                result = (this.SaveData.CurrentSaveData.mitaEvent[3] == '1');
                break;
			case 1:
                result = (this.SaveData.CurrentSaveData.mitaEvent[2] == '1');
                break;
			case 2:
                result = (this.SaveData.CurrentSaveData.mitaEvent[1] == '1');
                break;
			case 3:
                result = (this.SaveData.CurrentSaveData.mitaEvent[0] == '1');
                break;
			case 4:
                result = (this.SaveData.CurrentSaveData.rikaEvent[3] == '1');
                break;
			case 5:
                result = (this.SaveData.CurrentSaveData.rikaEvent[2] == '1');
                break;
			case 6:
                result = (this.SaveData.CurrentSaveData.rikaEvent[1] == '1');
                break;
			case 7:
                result = (this.SaveData.CurrentSaveData.rikaEvent[0] == '1');
				break;
			case 8:
                result = (this.SaveData.CurrentSaveData.agnesEvent[3] == '1');
                break;
			case 9:
                result = (this.SaveData.CurrentSaveData.agnesEvent[2] == '1');
                break;
			case 10:
                result = (this.SaveData.CurrentSaveData.agnesEvent[1] == '1');
                break;
			case 11:
                result = (this.SaveData.CurrentSaveData.agnesEvent[0] == '1');
                break;
			case 12:
                result = (this.SaveData.CurrentSaveData.lenaEvent[3] == '1');
                break;
			case 13:
                result = (this.SaveData.CurrentSaveData.lenaEvent[2] == '1');
                break;
			case 14:
                result = (this.SaveData.CurrentSaveData.lenaEvent[1] == '1');
                break;
			case 15:
                result = (this.SaveData.CurrentSaveData.lenaEvent[0] == '1');
                break;
		}
        return result;
	}

	/// <summary>
	/// Shows the biography detail page for character i.
	/// </summary>
	public void openBio(int i)
    {
		// Resets the content's anchored position, so every biography opens at the same scroll
		// offset.
		contentBiodata.anchoredPosition = Vector3.zero;

		hal1.SetActive(false);
		halGallery.SetActive(false);
		halBiodata.SetActive(false);
		halBiodataDetail.SetActive(true);
		halGalleryDetail.SetActive(false);

		imgBiodataBody.sprite = charBiodata[i];
        // Hides every figure first so that only character i's figure stays active.
        for (int c = 0; c < chibiBiodata.Length; c++)
        {
			chibiBiodata[c].SetActive(false);
		}
		chibiBiodata[i].SetActive(true);
		Animator anim = chibiBiodata[i].GetComponent<Animator>();
		// Plays the figure's animation at half its normal speed.
		anim.speed = 0.5f;

		switch (i)
        {
			case 0:
				txtName.text = "Paramita";
				// Any Language other than "English" gets the Indonesian description.
				if (GameController.Instance.SaveData.CurrentSaveData.Language == "English")
                {
					txtDesc.text = "Birth Date : 11 November\nHobby : Read comic / light novel, Read famous biography for self-motivation\n\nBorn from an average middle class family, but she has a very big ambitions\nBecause of that she become very ambitious and will do anything (as log as Halal) to get the no.1 ranking, Her big dream is to become a leader in a successfull company (but she doesn't know what to do yet)\nHer friend saw her a a lawful-good character and strict to enforce discipline (so she can be an influence to others)\nWhen tired, she will read funny comic or romance novels.\nHopefull [namaplayer] can help her to achieve her goal and dreams";
				}
                else
                {
					txtDesc.text = "Tanggal Lahir : 11 November\nHobby : Baca komik santai, Baca buku biografi utk memotivasi diri\n\nLahir di keluarga yang pas-pas an, tetapi dirinya memiliki keinginan yang sangat tinggi\nKarena itu dia menjadi seorang yang ambisius dan berusaha melakukan segala cara (asal masih halal) untuk mencapai peringkat satu, cita-citanya saat besar adalah menjadi pimpinan sebuah perusahaan (namun dia belum tahu ingin bekerja apa)\nDi mata teman-temannya, dia bagaikan karakter lawful good dan tegas demi menegakkan ketertiban (agar dirinya bisa menjadi pengaruh buat orang lain tentunya)\nSaat lelah, dia menyegarkan diri dengan membaca komik humor dan novel romansa perempuan\nSemoga [namaplayer] bisa membantunya mencapai ambisi dan cita-citanya";
				}
				break;
			case 1:
				txtName.text = "Rika";
				if (GameController.Instance.SaveData.CurrentSaveData.Language == "English")
				{
					txtDesc.text = "Birth Date : 10 May\nHobby : Travelling, Basketball\n\nActive, pretty, and likes to hangout. Smart in academics and always happy (sometimes is moddy), she's eay to be liked by everybody.\nWhen she saw [namaplayer] who also play basketball (and let's assume you looks handsome too), she fell in love at first sight and become a little obsessed so she stalk you sometimes.\nShe will try her best so [namaplayer] notice her, but once [namaplayer] become close with other girl she will move on slowly.\n";
				}
				else
				{
					txtDesc.text = "Tanggal Lahir : 10 Mei\nHobby : Jalan-jalan, Bermain Basket\n\nGadis cantik yang aktif dan suka jalan-jalan, pintar secara akademis dan selalu ceria (walau sering galau juga), dia disukai banyak orang\nMelihat [namaplayer] yang jago bermain basket (dan memiliki wajah yg anggap saja cukup tampan), ia jatuh cinta pada pandangan pertama dan agak menjadi sedikit terobsesi hingga berani menguntitnya di saat-saat tertentu\nBerusaha sekuat tenaga agar [namaplayer] menotis dia, tapi akan mundur pelan-pelan jika dia merasa [namaplayer] sudah terlalu dekat dengan gadis lain\n";
				}
				break;
			case 2:
				txtName.text = "Agnes";
				if (GameController.Instance.SaveData.CurrentSaveData.Language == "English")
				{
					txtDesc.text = "Birth Date : 2 April\nHobby : Travelling, Cooking\n\nComes from a lower class family and not very supportive of her goals, Agnes pushed herself to enter favourite school eventhough her academic skills barely catches up to the schoold's pace.\nWith some luck she manages to enter [namasekolah], and because her parents cannot afford it, she must work part time as a waiter and cashier.\nHaving difficult times balancing study and work, she's at the bottom of the class's rank, but she tried her best to be optimistic.\nHopefull [namaplayer] can help her to graduate with a good score.";
				}
				else
				{
					txtDesc.text = "Tanggal Lahir : 2 April\nHobby : Jalan-jalan, Masak\n\nHidup di keluarga yang agak menengah kebawah dan agak kurang mendukung ambisinya, Agnes memaksakan diri untuk bersekolah di sekolah favorit yang terkenal dengan pelajaran yang pacenya cukup cepat dan berat, walaupun dirinya tidak memiliki kemampuan akademik yg tinggi\nDengan sedikit keberuntungan, (mainly berkat jalur cadangan) dia bisa masuk [namasekolah], dan karena orang tuanya meminta dia untuk mencari uang sendiri, dia bekerja part time sebagai waiter dan kasir.\nKesulitan menyeimbangkan pelajaran dan kerja, dia berada di papan bawah peringkat kelas, namun dia berusaha untuk selalu optimis\nSemoga [namaplayer] mau membantunya lulus dengan nilai lebih baik";
				}
				break;
			case 3:
				txtName.text = "Lena";
				if (GameController.Instance.SaveData.CurrentSaveData.Language == "English")
				{
					txtDesc.text = "Birth Date : 15 July\nHobby : Social Media, Online Games, Read stuff about technology and also novels\n\nThis girl who loves computer since elementary school is also a gamer and spend most of her time in digital world\nShe seems indiferent to things that re not interesting to her, and she also not very stylish especially for boys as long as she feels comfortable.\nBecause of that, her real life friend think of her a abit of an eccentric\nBecause she loves playing games, she wanted to make one. So she started to develop game by herself and hoping one day her game can be fun and successful";
				}
				else
				{
					txtDesc.text = "Tanggal Lahir : 15 Juli\nHobby : Medsos, Game Online, Baca buku tech dan novel\n\nGadis yang suka komputer dari awal masa SMP ini ternyata juga gamer dan menghabiskan sebagian besar waktunya di dunia maya\nTerkesan masa bodoh dengan segala hal lain yang tidak menarik buat dirinya, dia juga tidak peduli dengan harus tampil modis di depan para pemuda, yang penting dirinya merasa nyaman\nKarena itu, dia dianggap orang yang agak nyentrik oleh banyak teman IRL nya\nKarena suka bermain game, dia jadi ingin membuat game, maka dia mulai belajar untuk membuat sendiri dan berharap bisa membuat satu game yang bagus dan sukses";
				}
				break;
		}
		// Replaces the player-name and school-name placeholders with the saved Name and
		// SchoolName. It runs after the switch, so both language versions get the substitution.
		txtDesc.text = txtDesc.text.Replace(Constants.REPLACED_NAME_WORD, this.SaveData.CurrentSaveData.Name).Replace(Constants.REPLACED_SCHOOL_NAME_WORD, this.SaveData.CurrentSaveData.SchoolName);
	}

	public void openCG(int i)
    {
		// The flat CG index. For example, with galleryNo 2 and i 1, seri is 9, which plays
		// agnes_2.
		int seri = galleryNo * 4 + i;

		// Ignores clicks while the gate is closed, so a second tap cannot start another CG while
		// one is showing.
		if (allowToClickCGDetail == true)
        {
			allowToClickCGDetail = false;
			// The CG view, its BoxCollider2D and the tap-to-continue prompt are switched on
			// together before the animation is chosen.
			cgextras.gameObject.SetActive(true);
			cgextras.GetComponent<BoxCollider2D>().enabled = true;
			tapToContinue.SetActive(true);
			// A seri outside 0-15 matches no case. The CG view still opens, but no animation is
			// requested.
			switch (seri)
            {
				case 0:
					cgextras.playAnimation("mita_1");
					break;
				case 1:
					cgextras.playAnimation("mita_2");
					break;
				case 2:
					cgextras.playAnimation("mita_3");
					break;
				case 3:
					cgextras.playAnimation("mita_4");
					break;
				case 4:
					cgextras.playAnimation("rika_1");
					break;
				case 5:
					cgextras.playAnimation("rika_2");
					break;
				case 6:
					cgextras.playAnimation("rika_3");
					break;
				case 7:
					cgextras.playAnimation("rika_4");
					break;
				case 8:
					cgextras.playAnimation("agnes_1");
					break;
				case 9:
					cgextras.playAnimation("agnes_2");
					break;
				case 10:
					cgextras.playAnimation("agnes_3");
					break;
				case 11:
					cgextras.playAnimation("agnes_4");
					break;
				case 12:
					cgextras.playAnimation("lena_1");
					break;
				case 13:
					cgextras.playAnimation("lena_2");
					break;
				case 14:
					cgextras.playAnimation("lena_3");
					break;
				case 15:
					cgextras.playAnimation("lena_4");
					break;
			}
		}
	}

	/// <summary>
	/// Opens CG clicks again after a delay. The coroutine is started by its name as a string, so
	/// renaming waitToClickAgain without updating the string stops it from running.
	/// </summary>
	public void waitToAllowClickCGDetail()
    {
		StartCoroutine("waitToClickAgain");
	}

	IEnumerator waitToClickAgain()
    {
		// WaitForSeconds follows Time.timeScale, so the half-second delay stretches when the time
		// scale is lowered.
		yield return new WaitForSeconds(0.5f);
		allowToClickCGDetail = true;
		yield return null;
	}
	
    public void Update()
    {
        // Escape steps back one page. The checks run from the front page down, so the first active
        // page found decides the action.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (hal1.activeSelf)
            {
                // On the front page, Escape leaves the extras through the same fade as the close
                // button.
                closeExtras();
            }
            else if (halGallery.activeSelf || halBiodata.activeSelf)
            {
                // From either list page, Escape returns to the front page.
                openExtras();
            }
            else if (halGalleryDetail.activeSelf)
            {
                // From a gallery detail page, Escape returns to the gallery list.
                openGallery();
            }
            else if (halBiodataDetail.activeSelf)
            {
                // From a biography detail page, Escape returns to the biography list.
                openBiodata();
            }
        }
    }
}
