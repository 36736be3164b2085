/*
 * Drives a step-by-step tutorial from one button whose targetName holds the current step. Each
 * OnClick swaps the visible Tutorials panel and writes the next step name. Some steps hide the
 * button, enable a gesture recognizer on DiceController, and poll with InvokeRepeating (Blink,
 * CheckZoom) until the player acts; the poll then sets the next step and shows the button again.
 * The Tutorial_Skip button only loads another scene.
 */
using System.Collections;
using UnityEngine;

public class SM_Tutorial_Event : MonoBehaviour {
  public GameObject[] Tutorials;
  public GameObject[] dices;
  public GameObject grayLayer;

  private GameObject sentenceManager;
  private GameObject controller;

  // 카메라 관련
  private GameObject camera;
  /// <summary>
  /// Camera height at Start; CheckZoom treats any lower height as zoomed in.
  /// </summary>
  private float cameraOrgHeight;

  public GameObject btnSkip;
  public GameObject btnNext;
  private Vector3 _vPosNext;

  /// <summary>
  /// Step key checked in OnClick; an empty or unmatched value makes clicks do nothing.
  /// </summary>
  public string targetName;
  private bool flag;

  void Start() {
    camera = GameObject.Find("Camera3D");
    cameraOrgHeight = camera.transform.localPosition.y;

    sentenceManager = GameObject.Find("SentenceManager");
    if (sentenceManager != null) {
      sentenceManager.SendMessage("DisableAllControllers");
    }

    controller = GameObject.Find("DiceController");

    // Only step buttons pulse in color; the skip button stays as it is.
    if (!"Tutorial_Skip".Equals(targetName)) {
      StartCoroutine("EffectButton");
    }

    _vPosNext   = btnNext.transform.localPosition;

  }

  /// <summary>
  /// Alternates magenta and white every 0.4 s for as long as the coroutine runs.
  /// </summary>
  IEnumerator EffectButton() {
    while(true) {
      TweenColor.Begin(gameObject, 0.4f, Color.magenta);
      yield return new WaitForSeconds(0.4f);
      TweenColor.Begin(gameObject, 0.4f, Color.white);
      yield return new WaitForSeconds(0.4f);
    }
  }

  void OnClick() {
    if ("Tutorial_Skip".Equals(targetName)) {
      // 스킵
      if (SceneManager.getInstance() != null) {
        SceneManager.getInstance().LoadScene(Scene.SC_SM_EXP.Attribute(), true);
      }
    }
    else if ("Tutorial_Next_1".Equals(targetName)) {
      gameObject.GetComponent<SM_Tutorial_Event>().targetName = "Tutorial_Next_2";
      grayLayer.SetActive(false);
      Tutorials[0].SetActive(false);
      Tutorials[1].SetActive(true);
    }
    else if ("Tutorial_Next_2".Equals(targetName)) {
      gameObject.GetComponent<SM_Tutorial_Event>().targetName = "Tutorial_Next_3";
      Tutorials[1].SetActive(false);
      Tutorials[2].SetActive(true);
    }
    else if ("Tutorial_Next_3".Equals(targetName)) {
      // Sets no next step here; Blink sets Tutorial_Next_7 once the swipe brings the love face to
      // the top.
      controller.GetComponent<SwipeRecognizer>().enabled = true;
      Tutorials[2].SetActive(false);
      HideButtons(); // 버턴 숨기기

      // 주사위 깜빡임 반복
      InvokeRepeating("Blink", 0.0f, 0.8f);
    }
    else if ("Tutorial_Next_4".Equals(targetName)) {
      gameObject.GetComponent<SM_Tutorial_Event>().targetName = "Tutorial_Next_5";
      Tutorials[3].SetActive(false);
      Tutorials[4].SetActive(true);
    }
    else if ("Tutorial_Next_5".Equals(targetName)) {
      gameObject.GetComponent<SM_Tutorial_Event>().targetName = "Tutorial_Next_6";
      Tutorials[4].SetActive(false);
      Tutorials[5].SetActive(true);
    }
    else if ("Tutorial_Next_6".Equals(targetName)) {
      // Cleared so the hidden button ignores clicks until CheckZoom sets step 7.
      gameObject.GetComponent<SM_Tutorial_Event>().targetName = "";
      Tutorials[5].SetActive(false);
      HideButtons(); // 버턴 숨기기
      controller.GetComponent<PinchRecognizer>().enabled = true;

      sentenceManager.SendMessage("Tutorial");

      // 카메라가 줌인되면 계속 진행함
      InvokeRepeating("CheckZoom", 0.0f, 0.3f);
    }
    else if ("Tutorial_Next_7".Equals(targetName)) {
      gameObject.GetComponent<SM_Tutorial_Event>().targetName = "Tutorial_Next_8";
      Tutorials[6].SetActive(false);
      Tutorials[7].SetActive(true);
      Tutorials[8].SetActive(false);
    }
    else if ("Tutorial_Next_8".Equals(targetName)) {
      // Leaves targetName unchanged and re-enables the tap recognizers; SetEventTarget or
      // SetErrorMessage choose what follows.
      Tutorials[7].SetActive(false);
      Tutorials[8].SetActive(false);
      HideButtons();
      foreach(TapRecognizer recog in controller.GetComponents<TapRecognizer>()) {
        recog.enabled = true;
      }

    }
  }

  /// <summary>
  /// Plays a sound, waits 1.2 s, then switches to the given step and to panel 9 and shows the
  /// button. The parameter hides the field of the same name, so the field is set through
  /// GetComponent.
  /// </summary>
  IEnumerator SetEventTarget(string targetName) {
    SoundManager.PlaySound(Sound.TUT_WR);
    yield return new WaitForSeconds(1.2f);

    gameObject.GetComponent<SM_Tutorial_Event>().targetName = targetName;
    // 튜토리얼 프레임 변경
    Tutorials[8].SetActive(false);
    Tutorials[9].SetActive(true);
    ShowButtons(); // 버턴 활성화
  }

  /// <summary>
  /// Returns to step 8 and turns the tap recognizers off, so clicking the button runs step 8 again
  /// and re-enables them.
  /// </summary>
  void SetErrorMessage() {
    ShowButtons(); // 버턴 활성화
    foreach (TapRecognizer recog in controller.GetComponents<TapRecognizer>()) {
      recog.enabled = false;
    }

    gameObject.GetComponent<SM_Tutorial_Event>().targetName = "Tutorial_Next_8";
  }

  // 튜토리얼 버턴을 숨김
  void HideButtons() {
    // Moves only x and z; ShowButtons restores x from Start and sets z to -2, keeping y.
    btnNext.transform.localPosition = new Vector3(10000, btnNext.transform.localPosition.y, 1000);
  }

  // 튜토리얼 버턴을 보여줌
  void ShowButtons() {
    btnNext.transform.localPosition = new Vector3(_vPosNext.x, btnNext.transform.localPosition.y, -2.0f);
  }

  /// <summary>
  /// Runs every 0.8 s. Until dices[1] shows love on top, it toggles the die between red and its
  /// original color; once love shows, it stops, moves to step 7 and enables pinch.
  /// </summary>
  void Blink() {
    string labelTxt = dices[1].GetComponent<Dice>().DiceTopFaceLabel();
    if (!"love".Equals(labelTxt)) {
      // Assigns and tests in one step, so each tick flips flag and picks the color from the new
      // value.
      if(flag = !flag) {
        dices[1].SendMessage("SetDiceColor", Color.red);
      } else {
        dices[1].SendMessage("SetDiceOriginalColor");
      }
    } else {
      dices[1].SendMessage("SetDiceOriginalColor");
      CancelInvoke("Blink");

      gameObject.GetComponent<SM_Tutorial_Event>().targetName = "Tutorial_Next_7";
      Tutorials[6].SetActive(true);

      // 그리고 확대, 길게 누르는 이벤트 발생
      controller.GetComponent<PinchRecognizer>().enabled = true;

      sentenceManager.SendMessage("Tutorial");

      ShowButtons();
    }
  }

  void CheckZoom() {
    // Runs every 0.3 s and stops at the first tick where the camera sits below its starting
    // height.
    if (cameraOrgHeight > camera.transform.localPosition.y) {
      CancelInvoke("CheckZoom");


      gameObject.GetComponent<SM_Tutorial_Event>().targetName = "Tutorial_Next_7";
      Tutorials[6].SetActive(true);

      ShowButtons();
    }
  }
}
