/*
 * Loads a collection list from the server, fills the left scroll grid with it, and shows one
 * entry's story, word and an animated 3D scene in the detail panel. Awake caches the panels and
 * the grid by scene name. Start launches the LoadData coroutine, which hands the list to the grid
 * through SendMessage("SetDataForItems") and then shows entry 0. ShowCollectionDetail keeps the
 * spawned effect and character in the particles and characters fields, destroying the previous
 * pair before creating the next. OnDestroy removes whichever pair is still live. A loading
 * indicator stays up for the whole request and closes half a second after it ends.
 */
using UnityEngine;
using System.Collections;
using System;

public class CollectionController : MonoBehaviour
{
	public UILabel CardStoryLabel;
	public UILabel CardWordLabel;
	public GameObject right;
	public UIPanel DetailPanel;
	public UISprite CharacterBG;

	private UIScrollView draggablePanel;
	private UIPanel scrollPanel;
	private UIGrid _uigrid;
	private UIScrollView detailDraggablePanel;
	/// <summary>
	/// Holds the server entries, each a Hashtable. ShowCollectionDetail indexes it directly, so it
	/// stays null until LoadData succeeds.
	/// </summary>
	private System.Collections.IList list;
	private int count;
	private GameObject particles;
	private GameObject characters;

	// Use this for initialization
	void Awake ()
	{
		// These lookups go by scene object name, so GetComponent throws here if "LeftScrollPanel"
		// or "CGrid" is absent. Awake runs before Start, so these fields are set before LoadData
		// uses them.
		this.scrollPanel = GameObject.Find ("LeftScrollPanel").GetComponent<UIPanel> ();
		this.draggablePanel = this.scrollPanel.GetComponent<UIScrollView> ();
		this._uigrid = GameObject.Find ("CGrid").GetComponent<UIGrid> ();
		this.detailDraggablePanel = this.DetailPanel.GetComponent<UIScrollView> ();
	}

	void Start ()
	{
		base.StartCoroutine ("LoadData", "tp1070");
	}

	private IEnumerator LoadData (string jobId)
	{
		StartIndicator ();

		WWW www = WWWFactory.create (jobId);
		WWWRetry retry = new WWWRetry (www, jobId, (Hashtable)null);
		yield return StartCoroutine (WWWFactory.isResult (retry));

		// Reads the result from the retry helper, because it can hold a different WWW than the one
		// created above.
		www = retry.WWW;

		if (string.IsNullOrEmpty (www.error)) {
			Hashtable hashtable = JSonUtils.JSONStringToHashtable (www.text);
			// A missing "list" key falls back to an empty ArrayList, which gives a count of 0 and
			// skips the grid and detail setup.
			list = (System.Collections.IList)hashtable.getObject ("list", new System.Collections.ArrayList ());
			this.count = list.Count;
			// send item list to grid
			if (this.count > 0) {
				_uigrid.SendMessage ("SetDataForItems", list);
				setGrid ();
				ShowCollectionDetail (0);
			}
		} else {
			showAlert ("COM_NET_NOT_CONNECT");
		}
		// Started in both branches so the indicator opened by StartIndicator is always closed.
		StartCoroutine ("DismissIndicator");
	}

	void ShowCollectionDetail (int idx)
	{
		// Arabic text goes through ConvertToArabic for display; other languages use the raw
		// strings. Literal "\r" sequences are removed from the story in both cases.
		if (Language.Arabic.ToString ().Equals (PlayerPrefs.GetString ("Language"))) {
			CardStoryLabel.text = ((Hashtable)list [idx]).getObject ("level_story", "").ToString ().Replace ("\\r", "").ConvertToArabic ();
			CardWordLabel.text = ((Hashtable)list [idx]).getObject ("correct_word_dp", "").ToString ().ConvertToArabic ();
		} else {
			CardStoryLabel.text = ((Hashtable)list [idx]).getObject ("level_story", "").ToString ().Replace ("\\r", "");
			CardWordLabel.text = ((Hashtable)list [idx]).getObject ("correct_word_dp", "").ToString ();
		}

		//card level
		var level_num = int.Parse (((Hashtable)list [idx]).getObject ("card_level", "0").ToString ().Replace ("LEVEL ", ""));

		// level_num comes from card_level with "LEVEL " stripped, so "LEVEL 7" gives 7 and a
		// missing key gives 0. The previous effect and character are destroyed immediately so only
		// one of each exists at a time.
		if (particles != null) {
			DestroyImmediate (particles);
		}
		if (characters != null) {
			DestroyImmediate (characters);
		}
		// Resetting the scroll view, its position and the panel's clip offset together scrolls the
		// detail text back to the top for the new entry.
		detailDraggablePanel.ResetPosition ();
		detailDraggablePanel.transform.localPosition = new Vector3 (0, 20, 0);
		DetailPanel.GetComponent<UIPanel> ().clipOffset = new Vector2 (0, 0);

		//animation 8EA
		int rnum = UnityEngine.Random.Range (1, 8 + 1);
		// Random.Range with ints excludes the upper bound, so rnum runs from 1 to 8 and the clip
		// path from "Take 001" to "Take 008". The local functions below capture this clip.
		AnimationClip myAC = (AnimationClip)Instantiate (Resources.Load ("Animations/Take 00" + rnum));

		// Levels are grouped in threes, and each group picks one background sprite, ground effect
		// and character prefab; for example, level 8 goes to setLevel7_9. A value outside 1 to 18
		// spawns nothing and leaves the background sprite unchanged.
		switch (level_num) {
		case 1:
			setLevel1_3 ();
			break;
		case 2:
			setLevel1_3 ();
			break;
		case 3:
			setLevel1_3 ();
			break;
		case 4:
			setLevel4_6 ();
			break;
		case 5:
			setLevel4_6 ();
			break;
		case 6:
			setLevel4_6 ();
			break;
		case 7:
			setLevel7_9 ();
			break;
		case 8:
			setLevel7_9 ();
			break;
		case 9:
			setLevel7_9 ();
			break;
		case 10:
			setLevel10_12 ();
			break;
		case 11:
			setLevel10_12 ();
			// For levels 11 and 15, the spawned effect's scale is reset to one after creation.
			particles.transform.localScale = Vector3.one;
			break;
		case 12:
			setLevel10_12 ();
			break;
		case 13:
			setLevel13_15 ();
			break;
		case 14:
			setLevel13_15 ();
			break;
		case 15:
			setLevel13_15 ();
			particles.transform.localScale = Vector3.one;
			break;
		case 16:
			setLevel16_18 ();
			break;
		case 17:
			setLevel16_18 ();
			break;
		case 18:
			setLevel16_18 ();
			break;
		default:
			break;
		}

		// Each helper sets the fields that the next ShowCollectionDetail call and OnDestroy read.
		// It then adds the random clip to the character's Animation under the name "Take" and
		// plays it.
		void setLevel1_3 ()
		{
			CharacterBG.spriteName = "collection_bg_fire";
			particles = (GameObject)Instantiate (Resources.Load ("Particles/Prefabs/_FireGround"));
			characters = (GameObject)Instantiate (Resources.Load ("Particles/Prefabs/01_character"));
			characters.GetComponent<Animation> ().AddClip (myAC, "Take");
			characters.GetComponent<Animation> ().Play ("Take");
		}

		void setLevel4_6 ()
		{
			CharacterBG.spriteName = "collection_bg_water";
			particles = (GameObject)Instantiate (Resources.Load ("Particles/Prefabs/_WaterGround"));
			characters = (GameObject)Instantiate (Resources.Load ("Particles/Prefabs/02_character"));
			characters.GetComponent<Animation> ().AddClip (myAC, "Take");
			characters.GetComponent<Animation> ().Play ("Take");
		}

		void setLevel7_9 ()
		{
			CharacterBG.spriteName = "collection_bg_stone";
			particles = (GameObject)Instantiate (Resources.Load ("Particles/Prefabs/_SoilGround"));
			characters = (GameObject)Instantiate (Resources.Load ("Particles/Prefabs/05_character"));
			characters.GetComponent<Animation> ().AddClip (myAC, "Take");
			characters.GetComponent<Animation> ().Play ("Take");
		}

		void setLevel10_12 ()
		{
			CharacterBG.spriteName = "collection_bg_leaf";
			particles = (GameObject)Instantiate (Resources.Load ("Particles/Prefabs/_GrassGround"));
			characters = (GameObject)Instantiate (Resources.Load ("Particles/Prefabs/06_character"));
			characters.GetComponent<Animation> ().AddClip (myAC, "Take");
			characters.GetComponent<Animation> ().Play ("Take");
		}

		void setLevel13_15 ()
		{
			CharacterBG.spriteName = "collection_bg_light";
			particles = (GameObject)Instantiate (Resources.Load ("Particles/Prefabs/_LightGround"));
			characters = (GameObject)Instantiate (Resources.Load ("Particles/Prefabs/04_character"));
			characters.GetComponent<Animation> ().AddClip (myAC, "Take");
			characters.GetComponent<Animation> ().Play ("Take");
		}

		void setLevel16_18 (){
			CharacterBG.spriteName = "collection_bg_wind";
			particles = (GameObject)Instantiate (Resources.Load ("Particles/Prefabs/_WindGround"));
			characters = (GameObject)Instantiate (Resources.Load ("Particles/Prefabs/03_character"));
			characters.GetComponent<Animation> ().AddClip (myAC, "Take");
			characters.GetComponent<Animation> ().Play ("Take");
		}
	}

	/// <summary>
	/// Makes the grid lay out its new children, then resets the scroll view and refreshes the panel
	/// so the list starts at its first item.
	/// </summary>
	private void setGrid ()
	{
		_uigrid.repositionNow = true;
		this.draggablePanel.ResetPosition ();
		scrollPanel.Refresh ();
	}

	private void showAlert (string msg)
	{
		PopupManager.AlertWindow (PopupManager.Hash (
			"Controller_Name", "Prefabs/AlertWindowController",
			"Set_Label", msg
		));
	}

	private void StartIndicator ()
	{
		LoadingManager.IndicatorStart (LoadingManager.Hash ("Controller_Name", "Prefabs/LoadingIndicatorController"));
	}

	private IEnumerator DismissIndicator ()
	{
		yield return new WaitForSeconds (0.5f);
		LoadingManager.IndicatorStop ();
	}

	/// <summary>
	/// Clears the spawned objects before destroying this controller's GameObject.
	/// </summary>
	private void destroyRoot ()
	{
		if (particles != null) {
			DestroyImmediate (particles);
		}
		if (characters != null) {
			DestroyImmediate (characters);
		}
		GameObject.Destroy (gameObject);
	}

	/// <summary>
	/// The effect and character are instantiated at the scene root rather than under this object,
	/// so they would outlive it unless they are destroyed here.
	/// </summary>
	void OnDestroy ()
	{
		if (particles != null) {
			DestroyImmediate (particles);
		}
		if (characters != null) {
			DestroyImmediate (characters);
		}
	}
}
