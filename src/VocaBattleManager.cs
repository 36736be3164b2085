/*
 * VocaBattle 핵심 로직 + VocaBattle
 */

using Pathfinding.Serialization.JsonFx;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using com.timecontents.tp.client;
using UnityEngine;

public class VocaBattleManager : MonoBehaviour, IItemUseable
{
    /// <summary>
    /// Orthographic UI camera reference; nothing in this class reads it.
    /// </summary>
    public Camera Camera2d;
    public GameObject CubeParents;
    public GameObject MainPanel;
    public GameObject TapParticle;
    public GameObject TimeOverParticle;
    public GameObject BingoParticle;
    public GameObject GameOverParticle;
    public GameObject GrayLayer;
    public GameObject BalanceBar;
    public GameObject ClearLayer;

    /// <summary>
    /// Scale of CubeParents when a floor is entered; _vZoomOutScale is the board-wide view that
    /// Start and every exit tween return to.
    /// </summary>
    private Vector3 _vZoomInScale = Vector3.one;
    private Vector3 _vZoomOutScale = new Vector3(0.3f, 0.3f, 0.3f);
    /// <summary>
    /// Seconds for every zoom and pan tween; CorrectAddFloor waits this long so the board has
    /// settled before floors are added.
    /// </summary>
    private float _fInOutSpeed = 0.1f;

    /// <summary>
    /// Grid layout constants: in Num_CubeParentPositionSetting the -670 value walks the columns
    /// along x and the 700 value is the top row's y, each step being 770 units.
    /// </summary>
    private float _fCubeStartPositionX = -670f;
    private float _fCubeStartPositionY = 700f;
    private float _fCubeMargin = 770f;

    /// <summary>
    /// SingleCount object under the entered floor's Panel_Sub, handed to the cube together with the
    /// button and input labels.
    /// </summary>
    private GameObject _singleSet;
    /// <summary>
    /// Cube that owns _selectFloor; its Index keys into _cubeList and _arrNineEngWords.
    /// </summary>
    private VocaBattleCube _selectedCube;
    /// <summary>
    /// Non-null while the player is inside a floor; CubeIn refuses new entries until CubeOut or
    /// CorrectAddFloor clears it.
    /// </summary>
    private GameObject _selectFloor;
    private GameObject _selectFloorButtonLeft;
    private GameObject _selectFloorButtonRight;
    private GameObject _selectFloorInputLabel;
    private ArrayList _arrNineKorWords;
    private ArrayList _arrNineEngWords;
    /// <summary>
    /// Floor count per cube, indexed 0..8; Start replaces the fresh array with the one held by
    /// BattleSocketManager.
    /// </summary>
    private int[] _arrNineOwnCheck;
    /// <summary>
    /// Shuffled "0"/"1" strings built by CubeInSetting and passed to the entered cube.
    /// </summary>
    private string[] _arrRandPos;
    private string _strCorrectWord;
    /// <summary>
    /// Latest combo count pushed through ComboManager.ComboIng; 10 or more earns a bonus floor in
    /// CorrectAddFloor.
    /// </summary>
    private int _comboCount;
    private Boolean _isBingo;
    /// <summary>
    /// Set when a "winner" value arrives and cleared after the next floor award, so a battle win
    /// never earns the combo bonus floor.
    /// </summary>
    private Boolean _isComboBattleState;
    /// <summary>
    /// Per-cell flags indexed [column, row]: 1 where the top floor belongs to someone other than
    /// this player, 0 where it is ours or unowned.
    /// </summary>
    private int[,] _arrBingoAlarm;

    /// <summary>
    /// Written outside the main-thread dispatch so that only the first "request_finish"
    /// notification starts FinishRound.
    /// </summary>
    private Boolean isGameFinished = false;

    private VocaBattleCube[] _cubeList;
    private TpRoom _room;
    private VocaBattleGameInfo _vocaBattleGameInfo;
    
    // Use this for initialization
    void Start()
    {
        // Static event; OnDestroy removes this handler so a destroyed manager is not called.
        ComboManager.ComboIng += ComboIng;

        _room = BattleSocketManager._room;
        // Makes this object the receiver of RPCs such as SetCubeInfo and UseItem.
        _room.setRPCTarget(this);
        _room.OnServerValueChanged += new EventHandler<com.timecontents.tp.client.ServerValueChangedEventArgs>(OnServerValueChanged);

        BattleSocketManager.battleRoundCount = 1;
        int playerIndex = -1;
        // The first joined session is player 0 and the other is player 1; this index is written
        // into floor lists as the owner id and sets the sign of every gauge value.
        if (_room.JoinedList[0].SessionId == _room.MySession.SessionId)
        {
            playerIndex = 0;
        }
        else
        {
            playerIndex = 1;
        }
        // 게임 정보를 초기화 하고, CubeParnet에 보낸다.
        _vocaBattleGameInfo = new VocaBattleGameInfo();
        _vocaBattleGameInfo.PlayerType = playerIndex;
        // Every cube under CubeParents gets the same VocaBattleGameInfo instance, so later changes
        // to it are seen by the cubes as well.
        CubeParents.BroadcastMessage("SetGameInfo", _vocaBattleGameInfo, SendMessageOptions.DontRequireReceiver);

        CubeParents.transform.localScale = _vZoomOutScale;

        _arrNineKorWords = new ArrayList();
        _arrNineEngWords = new ArrayList();
        _arrNineOwnCheck = new int[9];
        _arrBingoAlarm = new int[3, 3];

        _arrNineOwnCheck = BattleSocketManager.arrNineOwnCheck;

        // Each row supplies the prompt shown on a cube and its English answer; the two lists stay
        // aligned by row, and row i becomes cube i.
        foreach (IDictionary row in (BattleSocketManager.sentenceDataHolder["list"] as IList))
        {
            // Arabic display uses the "kr" column passed through ConvertToArabic; otherwise the
            // country code chooses the column, falling back to "kr".
            if (Language.Arabic.ToString().Equals(PlayerPrefs.GetString("Language")))
                _arrNineKorWords.Add(row["l_trans_sent_kr"].ToString().ConvertToArabic());
            else
            {
                switch (ValueManager.getInstance.OnCountryCode)
                {
                    case "CN":
                        _arrNineKorWords.Add(row["l_trans_sent_cn"].ToString());
                        break;
                    case "JP":
                        _arrNineKorWords.Add(row["l_trans_sent_jp"].ToString());
                        break;
                    case "VN":
                        _arrNineKorWords.Add(row["l_trans_sent_vn"].ToString());
                        break;
                    default:
                        _arrNineKorWords.Add(row["l_trans_sent_kr"].ToString());
                        break;
                }
            }
            _arrNineEngWords.Add(row["eng_sentence"].ToString());
        }

        // Needs both word lists filled, because each cube receives its words here.
        Num_CubeParentPositionSetting();
        CubeSetActiveState(false);
        // Both shared values start at zero so that stale values from earlier play are cleared.
        _room.SetServerValue("BalanceBarValue", 0);
        _room.SetServerValue("vsgauage", 0);

        SoundManager.StopLoopingSound();
        ClearLayer.SetActive(false);

        StartCoroutine("ReadyGo");
    }

    void Num_CubeParentPositionSetting()
    {
        // Fills a 3x3 grid row by row. With the constants, i=0 sits at (-670, 700), i=2 at (870,
        // 700), and i=4 at (100, -70).
        float fCubeStartPositionY = _fCubeStartPositionX;
        float fCubeStartPosX = _fCubeStartPositionY;
        _cubeList = new VocaBattleCube[9];

        for (int i = 0; i < 9; i++)
        {
            // Cube containers are found by name, so objects "0_CubeParent" to "8_CubeParent" must
            // exist in the scene.
            GameObject EmptyObj = GameObject.Find(i.ToString() + "_CubeParent");

            // At indexes 3 and 6 the column resets to -670 and the row moves 770 down before
            // placing.
            if (i != 0 && i % 3 == 0)
            {
                fCubeStartPositionY = _fCubeStartPositionX;
                fCubeStartPosX -= _fCubeMargin;

                EmptyObj.transform.localPosition = new Vector3(fCubeStartPositionY, fCubeStartPosX, 0f);

                fCubeStartPositionY += _fCubeMargin;
            }
            else
            {
                EmptyObj.transform.localPosition = new Vector3(fCubeStartPositionY, fCubeStartPosX, 0f);

                fCubeStartPositionY += _fCubeMargin;
            }

            CubeInfo _cubeInfo = new CubeInfo();
            _cubeInfo.CubeIndex = i;

            _cubeList[i] = EmptyObj.GetComponent<VocaBattleCube>();
            _cubeList[i].SetWord(_arrNineKorWords[i].ToString(), _arrNineEngWords[i].ToString());
            // The cubes report back through these delegates, which send state and gauge values to
            // the room or start the exit and alarm animations.
            _cubeList[i].OnCubeStateInfoChanged = CubeStateChangeEventHandler;
            _cubeList[i].OnBattleStart          = CubeBattleStartedEventHandler;
            _cubeList[i].OnBattleEnd            = CubeBattleEndEventHandler;
            _cubeList[i].OnVsGauageChanging     = VocaBattleCubeVsModeGauageEventHandler;
            _cubeList[i].OnCubeOut              = VocaBattleCubeOutEventHandler;
            _cubeList[i].OnBingoAlarm           = VocaBattleCubeBingoAlarmEventHandler;

            _cubeList[i]._info.CubeIndex = i;

            // Every floor starts with owner -1, meaning unowned; with an own-check of 3 the list
            // is [-1, -1, -1]. The last element is treated as the top floor by Bingo, BingoAlarm
            // and SendFinishResult.
            _cubeInfo.FloorList = new int[_arrNineOwnCheck[i]];
            for (int x = 0; x < _arrNineOwnCheck[i]; x++) _cubeInfo.FloorList[x] = -1;
            _cubeList[i].SetInfo(_cubeInfo);
        }
    }

    /// <summary>
    /// Plays the ready and go sounds one second apart, then lifts the gray layer, enables cube
    /// input, switches music, starts the balance bar countdown and spawns the item carrier.
    /// </summary>
    IEnumerator ReadyGo()
    {
        GameObject readyGoParticle = Instantiate(Resources.Load("Particles/Prefabs/_ReadyGo")) as GameObject;
        readyGoParticle.transform.localPosition = new Vector3(0, 0, 7f);

        SoundManager.PlaySound(Sound.EFF_STU_RDY);
        yield return new WaitForSeconds(1f);
        SoundManager.PlaySound(Sound.EFF_STU_GO);
        yield return new WaitForSeconds(1f);
        TweenAlpha.Begin(GrayLayer.gameObject, 0.3f, 0, 0);
        GrayLayer.SetActive(false);
        CubeSetActiveState(true);

        // 배틀 시작되면 BGM 전환
        SoundManager.PlaySound(Sound.BGM_BATTLE_GAME, true);

        BalanceBar.SetActive(true);
        BalanceBar.SendMessage("StartCountdown");

        // 아이템 사용하기
        GameObject getItemParticle = Instantiate(Resources.Load("Prefabs/GameItemCarrier")) as GameObject;
        getItemParticle.transform.localPosition = new Vector3(0, 0, -2f);
        getItemParticle.transform.localScale = Vector3.one;
        getItemParticle.transform.localRotation = Quaternion.identity;

        // The ready/go effect is removed only after both waits.
        if (readyGoParticle != null) NGUITools.Destroy(readyGoParticle.gameObject);
    }

    /// <summary>
    /// Entry guard: a null floor, or an entry still in progress, is ignored.
    /// </summary>
    private void CubeIn(GameObject floor)
    {
        if (floor == null) return;

        if (_selectFloor != null) return;

        StartCoroutine("CubeEnter", floor);
    }

    /// <summary>
    /// Zooms and pans the board onto the floor, switches it into answer mode and hands the input
    /// objects and the shuffled array to its cube.
    /// </summary>
    private IEnumerator CubeEnter(GameObject floor)
    {
        _selectFloor = floor;
        _selectedCube = floor.transform.parent.GetComponent<VocaBattleCube>();

        Vector3 vCubuePosition = _selectFloor.transform.parent.transform.localPosition;
        Vector3 vFloorPosition = _selectFloor.transform.localPosition;
        // Offsetting by the negated floor-plus-cube local position moves the tapped floor to the
        // panel's origin while scaling up.
        TweenPosition.Begin(CubeParents.gameObject, _fInOutSpeed, new Vector3(-vFloorPosition.x - vCubuePosition.x, -vFloorPosition.y - vCubuePosition.y, 0));

        TweenScale.Begin(CubeParents.gameObject, _fInOutSpeed, _vZoomInScale);

        GameObject particle = GameObject.Instantiate(TapParticle);
        particle.transform.parent = _selectFloor.transform.parent.transform;
        particle.transform.localPosition = vFloorPosition;

        // Cube colliders stay off while inside, so other cubes cannot be tapped until CubeOut or
        // CorrectAddFloor turns them back on.
        CubeSetActiveState(false);

        // If the floor has no Panel_Sub, this either leaves a five-floor cube or restarts on the
        // cube's current floor, and this entry ends here.
        if (_selectFloor.transform.Find("Panel_Sub") == null)
        {
            CubeInStopCoroutine();
            yield break;
        }

        _singleSet = _selectFloor.transform.Find("Panel_Sub").transform.Find("SingleCount").gameObject;

        CubeInSingleGame();
        CubeInSetting();

        // Looked up through _cubeList by index, which holds the same VocaBattleCube components
        // found in Num_CubeParentPositionSetting.
        VocaBattleCube targetCube = _cubeList[_selectedCube.Index];
        targetCube.SetGameObjects(_selectFloorButtonLeft, _selectFloorButtonRight, _selectFloorInputLabel, _singleSet);
        targetCube.SetRandomPositionArray(_arrRandPos);
        targetCube.SetJoinState(this._vocaBattleGameInfo.PlayerType, true);
        targetCube.InitCombomanager();
        targetCube.CubeLeftRightButtonSetting();

        // After 0.8 s, if the cube's CurrentFloor is no longer the floor that was entered, the
        // entry is redone on the current floor or abandoned.
        yield return new WaitForSeconds(0.8f);

        if (floor != _selectedCube.CurrentFloor)
        {
            CubeInStopCoroutine();
        }
    }

    /// <summary>
    /// StopCoroutine by name ends every CubeEnter started with the string form, including the one
    /// calling this. A five-floor cube is left; any other restarts entry on its current floor
    /// without passing the CubeIn guard.
    /// </summary>
    private void CubeInStopCoroutine()
    {
        StopCoroutine("CubeEnter");
        if(_selectedCube._info.FloorList.Length == 5)
        {
            CubeOut();
        }
        else
        {
            StartCoroutine("CubeEnter", _selectedCube.CurrentFloor);
        }
    }

    private void CubeOut()
    {
        // Restores the floor's panels first, then zooms and pans back and re-enables cube input.
        CubeOutSingleGame();

        TweenPosition.Begin(CubeParents.gameObject, _fInOutSpeed, Vector3.zero);
        TweenScale.Begin(CubeParents.gameObject, _fInOutSpeed, _vZoomOutScale);
        CubeSetActiveState(true);

        // With no selected cube, _selectFloor is left as it is.
        if (_selectedCube == null) return;

        _cubeList[_selectedCube.Index].SetJoinState(this._vocaBattleGameInfo.PlayerType, false);
        _selectFloor = null;
    }

    // 정답자에게만 주어지는 함수
    public void CorrectCubeOut()
    {
        // Runs the floor award as a coroutine so it can wait for the zoom-out tween.
        StartCoroutine("CorrectAddFloor");
    }

    private IEnumerator CorrectAddFloor()
    {
        TweenPosition.Begin(CubeParents.gameObject, _fInOutSpeed, Vector3.zero);
        TweenScale.Begin(CubeParents.gameObject, _fInOutSpeed, _vZoomOutScale);
        yield return new WaitForSeconds(_fInOutSpeed);

        VocaBattleCube cube = _cubeList[_selectedCube.Index];

        // Bonus floor: outside a battle win, with a combo of 10 or more and at most 3 floors. For
        // example, combo 12 on a 2-floor cube gets two AddFloor calls and two OnCorrectAnswer(1)
        // calls.
        if (!_isComboBattleState && _comboCount >= 10 && cube._info.FloorList.Length <= 3) {
            cube.AddFloor(this._vocaBattleGameInfo.PlayerType);

            yield return new WaitForSeconds(0.2f);

            BattleSocketManager.OnCorrectAnswer(1);
        }

        cube.AddFloor(this._vocaBattleGameInfo.PlayerType);
        cube.SetJoinState(this._vocaBattleGameInfo.PlayerType, false);
        
        BattleSocketManager.OnCorrectAnswer(1);
        
        CubeSetActiveState(true);

        if (this._isComboBattleState == true)
            this._isComboBattleState = false; 

        // Bingo is checked only after the new top floor is recorded.
        Bingo();

        // Clearing the selection last lets CubeIn accept the next tap.
        _selectFloor = null;
    }

    /// <summary>
    /// Shows the answer controls on the selected floor and caches the Label children of its left
    /// and right buttons and its input, then blanks the input text.
    /// </summary>
    private void CubeInSingleGame()
    {
        _selectFloor.GetComponent<VocaBattleClickEventReceiver>().Common.SetActive(true);
        _selectFloor.GetComponent<VocaBattleClickEventReceiver>().OwnSet.SetActive(false);
        _selectFloor.GetComponent<VocaBattleClickEventReceiver>().SingleCount.SetActive(true);

        _selectFloorButtonLeft = _selectFloor.GetComponent<VocaBattleClickEventReceiver>().Common.transform.Find("Button_Left").gameObject;
        _selectFloorButtonRight = _selectFloor.GetComponent<VocaBattleClickEventReceiver>().Common.transform.Find("Button_Right").gameObject;
        _selectFloorInputLabel = _selectFloor.GetComponent<VocaBattleClickEventReceiver>().Common.transform.Find("Input").gameObject;

        _selectFloorButtonLeft = _selectFloorButtonLeft.transform.Find("Label").gameObject;
        _selectFloorButtonRight = _selectFloorButtonRight.transform.Find("Label").gameObject;
        _selectFloorInputLabel = _selectFloorInputLabel.transform.Find("Label").gameObject;
        
        _selectFloorInputLabel.GetComponent<UILabel>().text = "";
    }

    private void CubeOutSingleGame()
    {
        // Panels are restored only when the floor is still the cube's current floor; a stale floor
        // is left as it is.
        if (_selectFloor == null || _selectFloor != _selectedCube.CurrentFloor) return;

        _selectFloorInputLabel.GetComponent<UILabel>().text = "";

        _selectFloor.GetComponent<VocaBattleClickEventReceiver>().Common.SetActive(false);
        _selectFloor.GetComponent<VocaBattleClickEventReceiver>().OwnSet.SetActive(true);
        _selectFloor.GetComponent<VocaBattleClickEventReceiver>().SingleCount.SetActive(false);
    }

    private void CubeInSetting()
    {
        _strCorrectWord = _arrNineEngWords[_selectedCube.Index].ToString();
        // Five entries per letter, alternating "0" and "1" before shuffling. For "apple" the array
        // has 25 entries, 13 "0" and 12 "1", so the mix is never more than one apart.
        // ShuffleArray's result is not assigned, so any reordering happens on the array itself.
        _arrRandPos = new string[_strCorrectWord.Length * 5];
        
        for (int i = 0; i < _strCorrectWord.Length * 5; i++)
        {
            if (i % 2 == 0) { _arrRandPos[i] = "0"; }
            else { _arrRandPos[i] = "1"; }
        }

        ExtensionMethods.ShuffleArray(_arrRandPos);
    }

    /// <summary>
    /// Cubes are found by the names "0" to "8". Lock objects "Lock0" to "Lock8" always have their
    /// colliders turned off, whatever isState is.
    /// </summary>
    private void CubeSetActiveState(Boolean isState)
    {
        for (int i = 0; i < 9; i++)
        {
            GameObject cube = GameObject.Find(i.ToString());
            GameObject lock_ = GameObject.Find("Lock" + i.ToString());
            if (cube != null)
            {
                cube.GetComponent<BoxCollider>().enabled = isState;
            }
            if (lock_ != null)
            {
                lock_.GetComponent<BoxCollider>().enabled = false;
            }
        }
    }
    
    private void Bingo()
    {
        var cube = new int[3, 3];

        for (int i = 0; i < _cubeList.Length; i++)
        {
            // Marks 1 where this player owns the top floor, indexed [column, row]; cube 5 maps to
            // [2, 1].
            cube[i % 3, i / 3] = _cubeList[i]._info.FloorList[_cubeList[i]._info.FloorList.Length - 1] == this._vocaBattleGameInfo.PlayerType ? 1 : 0;
        }

        this._isBingo = false;

        int checkX = 0;
        int checkY = 0;

        // Row test: row i sums cube[0..2, i]. The sum is reset only when a row fails, and the loop
        // breaks on the first full row.
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                checkX += cube[j, i];
            }
            if (checkX == 3)
            {
                this._isBingo = true;
                break;
            }
            else checkX = 0;
        }

        // Column test, same pattern over cube[i, 0..2].
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                checkY += cube[i, j];
            }
            if (checkY == 3)
            {
                this._isBingo = true;
                break;
            }
            else checkY = 0;
        }

        // Both diagonals: cube indexes 0, 4, 8 and 2, 4, 6.
        if((cube[0,0] + cube[1,1] + cube[2,2] == 3) || (cube[2,0] + cube[1,1] + cube[0,2] == 3))
        {
            this._isBingo = true;
        }

        if (_isBingo)
        {
            // A bingo is reported to the room as request_finish; OnServerValueChanged then starts
            // FinishRound on both clients.
            _room.SetServerValue("request_finish", this._vocaBattleGameInfo.PlayerType);
        }
    }

    /// <summary>
    /// Enlarges, then shrinks, each cube that completes a line where the opponent already holds the
    /// other two cells, and skips cubes with five floors.
    /// </summary>
    private IEnumerator BingoAlarm()
    {
        ArrayList arrShakeObject = new ArrayList();
        int[] bingoAlarm = new int[9];
        int bingoAlarmCount = 0;
        int bingoAlarmIndex = 0;
        
        for(int i = 0; i < _cubeList.Length; i++)
        {
            this._arrBingoAlarm[i % 3, i / 3] = _cubeList[i]._info.FloorList[_cubeList[i]._info.FloorList.Length - 1] == this._vocaBattleGameInfo.PlayerType ? 0 : 1;
        }

        for (int i = 0; i < _cubeList.Length; i++)
        {
            // Unowned top floors (-1) count as open cells, so they can be flagged too.
            if (_cubeList[i]._info.FloorList[_cubeList[i]._info.FloorList.Length - 1] == -1)
            {
                this._arrBingoAlarm[i % 3, i / 3] = 0;
            }
        }

        /* 가로 */
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                if(_arrBingoAlarm[j, i] == 0)
                {
                    // The one 0 cell in a row whose sum is 2 is the cell to flag. For a row [1, 0,
                    // 1] on row 0, index 0*3+1 = 1 is flagged.
                    bingoAlarmIndex = i * 3 + j;
                }
        
                bingoAlarmCount += _arrBingoAlarm[j, i];
            }
            // A sum of 2 means exactly one 0 cell, so bingoAlarmIndex is always that cell here.
            if(bingoAlarmCount == 2 && _cubeList[bingoAlarmIndex]._info.FloorList.Length != 5)
            {
                bingoAlarm[bingoAlarmIndex] = 1;
            }
            bingoAlarmCount = 0;
            bingoAlarmIndex = 0;
        }

        /* 세로 */
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                if (_arrBingoAlarm[i, j] == 0)
                {
                    // In a column, cell [i, j] is cube j*3+i.
                    bingoAlarmIndex = j * 3 + i;
                }

                bingoAlarmCount += _arrBingoAlarm[i, j];
            }
            if (bingoAlarmCount == 2 && _cubeList[bingoAlarmIndex]._info.FloorList.Length != 5)
            {
                bingoAlarm[bingoAlarmIndex] = 1;
            }
            bingoAlarmCount = 0;
            bingoAlarmIndex = 0;
        }

        /* 대각선(좌상 -> 우하) */
        for (int i = 0; i < 3; i++)
        {
            if (_arrBingoAlarm[i, i] == 0)
            {
                // Main diagonal cells [i, i] are cubes 0, 4 and 8.
                bingoAlarmIndex = i * 3 + i;
            }

            bingoAlarmCount += _arrBingoAlarm[i, i];
        }
        if (bingoAlarmCount == 2 && _cubeList[bingoAlarmIndex]._info.FloorList.Length != 5)
        {
            bingoAlarm[bingoAlarmIndex] = 1;
        }
        bingoAlarmCount = 0;
        bingoAlarmIndex = 0;

        /* 대각선(좌하 -> 우상) */
        for (int i = 0; i < 3; i++)
        {
            if (_arrBingoAlarm[i, 2 - i] == 0)
            {
                // Anti-diagonal cells [i, 2-i] are cubes 6, 4 and 2.
                bingoAlarmIndex = i + (2 - i) * 3;
            }

            bingoAlarmCount += _arrBingoAlarm[i, 2 - i];
        }
        if (bingoAlarmCount == 2 && _cubeList[bingoAlarmIndex]._info.FloorList.Length != 5)
        {
            bingoAlarm[bingoAlarmIndex] = 1;
        }

        for (int i = 0; i < 9; i++)
        {
            if (bingoAlarm[i] == 1)
            {
                arrShakeObject.Add(GameObject.Find(i.ToString() + "_CubeParent"));
            }
        }

        foreach (GameObject go in arrShakeObject)
        {
            // Pops each flagged cube to 1.3x over 0.2 s, then tweens it back to scale one with a
            // bounce.
            TweenScale ts = TweenScale.Begin(go.gameObject, 0.2f, new Vector3(1.3f, 1.3f, 1f));
            ts.method = UITweener.Method.EaseInOut;
        }

        yield return new WaitForSeconds(0.2f);

        foreach (GameObject go in arrShakeObject)
        {
            TweenScale ts = TweenScale.Begin(go.gameObject, 0.2f, Vector3.one);
            ts.method = UITweener.Method.BounceIn;
        }
    }

    void HintView()
    {
    }

    /// <summary>
    /// Score is the number of cubes whose top floor is this player's, from 0 to 9, sent with the
    /// bingo flag for round 1.
    /// </summary>
    IEnumerator SendFinishResult()
    {
        int cubeScore = 0;
        for (int i = 0; i < _cubeList.Length; i++)
            cubeScore += _cubeList[i]._info.FloorList[_cubeList[i]._info.FloorList.Length - 1] == this._vocaBattleGameInfo.PlayerType ? 1 : 0;
        string isBingo = "N";

        if (_isBingo) isBingo = "Y";
        else isBingo = "N";


        Hashtable hashTable = new Hashtable();
        hashTable["room_id"] = _room.RoomId;
        hashTable["round_no"] = "1";
        hashTable["score"] = cubeScore.ToString();
        hashTable["bingo_yn"] = isBingo;

        // WWWRetry wraps the request, and isResult is awaited before reading wwwRetry.WWW, which
        // may be a different WWW from the first one.
        WWW    www = WWWFactory.create("tp4120", hashTable);
        WWWRetry wwwRetry = new WWWRetry(www, "tp4120", hashTable);
        yield return StartCoroutine(WWWFactory.isResult(wwwRetry));
        www = wwwRetry.WWW;

        // A transport error shows the failure popup and closes the room.
        if (string.IsNullOrEmpty(www.error).Equals(false))
        {
            CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", this.gameObject);
            _room.RequestClose();
            yield break;
        }

        Hashtable table = JSonUtils.JSONStringToHashtable(www.text);

        // Only result code "0000" counts as success; any other code shows the same failure popup
        // as a transport error.
        if ("0000".Equals(table["result_code"].ToString()))
        {
            BattleResult.room_id = this._room.RoomId;
            ValueManagerBattle.isNeedShowFinalRoundPopup = true;

            // The ending effect is chosen in order: bingo first, then a timeout when
            // BattleBalanceBar.balanceBarTimeout is -1, otherwise game over.
            if (_isBingo)
            {
                GameObject instanceBingoObject = GameObject.Instantiate(this.BingoParticle);
                instanceBingoObject.transform.localPosition = new Vector3(0, 0, 8.5F);
                SoundManager.PlaySound(Sound.EFF_BT_VO_BINGO);
            }
            else if (!_isBingo && (BattleBalanceBar.balanceBarTimeout == -1))
            {
                GameObject instanceBingoObject = GameObject.Instantiate(this.TimeOverParticle);
                instanceBingoObject.transform.localPosition = new Vector3(0, 0.6f, 4.5F);
                SoundManager.PlaySound(Sound.EFF_BT_VO_TIMEOVER);
            }
            else {
                GameObject instanceBingoObject = GameObject.Instantiate(this.GameOverParticle);
                instanceBingoObject.transform.localPosition = new Vector3(0, 0.6f, 4.5F);
                SoundManager.PlaySound(Sound.EFF_BT_VO_GAMEOVER);
            }

            // The effect plays for 3 seconds before the room is closed.
            yield return new WaitForSeconds(3);
            _room.RequestClose();
        }
        else
        {
            CommonFunction.NetworkCheckPopup("MAIN_EXCEP_MSG_SYSTEM_FAILURE", "NetworkOKPressed", this.gameObject);
            _room.RequestClose();
        }
    }

    /// <summary>
    /// Popup callback named in NetworkCheckPopup; it goes back to the battle lobby when a
    /// SceneManager exists.
    /// </summary>
    private void NetworkOKPressed()
    {
        if (SceneManager.getInstance() != null)
            SceneManager.getInstance().LoadScene(Scene.SC_BT_LOBBY.Attribute(), false);
    }

    /// <summary>
    /// CubeOut turns cube input back on, so CubeSetActiveState(false) must come after it to keep
    /// the board locked while the result is sent.
    /// </summary>
    public void FinishRound()
    {
        ClearLayer.SetActive(true);
        StopItemEffect();
        CubeOut();
        CubeSetActiveState(false);
        BalanceBar.SendMessage("StopCountdown");
        StartCoroutine("SendFinishResult");
    }

    public void EarthQuake()
    {
        SoundManager.PlaySound(Sound.EFF_EARTHQUAKE);
        
        var shakeAmount = new Vector3(1f, 1f, 0f);
        // Shakes the main panel for 8 seconds; StopItemEffect stops it early by the
        // "ShakePosition" name.
        iTween.ShakePosition(MainPanel.gameObject, 0.19f * shakeAmount, 8f);
    }

    public void BlackInk()
    {
        Instantiate(Resources.Load("Particles/Prefabs/_Item_Black_Ink"));
    }

    /// <summary>
    /// Each cleanup step has its own try block, so a failure in stopping the shake does not keep
    /// the ink objects from being removed.
    /// </summary>
    public void StopItemEffect()
    {
        try
        {
            iTween.Stop("ShakePosition");
        }
        catch (Exception)
        {
        }
        
        try
        {
            GameObject[] blackInks = GameObject.FindGameObjectsWithTag("ItemBlackInk");

            foreach (GameObject blackInk in blackInks)
            {
                if (blackInk != null)
                {
                    Destroy(blackInk);
                }
            }
        }
        catch (Exception)
        {
        }
    }


    /// <summary>
    /// Room events are not handled on Unity's main thread, so every Unity-facing step goes through
    /// Perform.OnMainThread.
    /// </summary>
    private void OnServerValueChanged(object sender, com.timecontents.tp.client.ServerValueChangedEventArgs e)
    {
        if (e.Name == "vsgauage")
        {
            Perform.OnMainThread(new Task(()=>
            {
                int value = int.Parse(e.Value.ToString());
                // The shared gauge is stored from player 0's side; player 1 negates it, so a
                // stored -3 reads as 3. It is applied only while a vs battle is on.
                int adjustVal = this._vocaBattleGameInfo.PlayerType == 0 ? 1 : -1;
                value *= adjustVal;
                if( _vocaBattleGameInfo.IsVs ) 
                    _vocaBattleGameInfo.BattleCube.SetGauage(value);
            }) );

        }
        else if (e.Name == "winner")
        {
            Perform.OnMainThread(new Task(() =>
            {
                // Any winner, including -1, marks the next floor award as a battle result, so
                // CorrectAddFloor skips the combo bonus.
                this._isComboBattleState = true;
                int winnerType = int.Parse(e.Value.ToString());
                // Only the winning player goes through CorrectCubeOut and adds a floor; a draw
                // (-1) and the losing player just leave the floor.
                if (winnerType == -1)
                {
                    CubeOut();
                }
                else if (winnerType == this._vocaBattleGameInfo.PlayerType)
                {
                    CorrectCubeOut();
                }
                else
                {
                    CubeOut();
                }
            }));

        }
        else if (e.Name == "request_finish")
        {
            if (!this.isGameFinished)
            {
                this.isGameFinished = true;
                Perform.OnMainThread(new Task(()=>
                {
                    FinishRound();
                }) );

            }
        }
    }

    public void VocaBattleCubeBingoAlarmEventHandler(System.Object sender, VocaBattleCubeBingoAlarmEventArgs e)
    {
        StartCoroutine("BingoAlarm");
    }

    public void VocaBattleCubeOutEventHandler(System.Object sender, VocaBattleCubeOutEventArgs e)
    {
        CorrectCubeOut();
    }

    /// <summary>
    /// Adds to the shared gauge instead of overwriting it: player 0 pushes by +1, or +2 in fever,
    /// and player 1 by -1 or -2.
    /// </summary>
    public void VocaBattleCubeVsModeGauageEventHandler(System.Object sender, VocaBattleCubeVsModeGauageEventArgs e)
    {
        int VsModeGauageValue = 0;
        if (e.IsFever)
        {
            VsModeGauageValue = this._vocaBattleGameInfo.PlayerType == 0 ? 2 : -2;
        }
        else
        {
            VsModeGauageValue = this._vocaBattleGameInfo.PlayerType == 0 ? 1 : -1;
        }


        _room.AddServerValue("vsgauage", VsModeGauageValue);
    }

    public void CubeBattleStartedEventHandler(System.Object sender, VocaBattleStartEventArgs e)
    {
        // 연결이 끊긴 상태에서는 서버 생존테스트를 하지 않는다.
        if (!this._room.IsAlive) return;

        // Turns the cube's gauge into player 0's sign before overwriting the shared value.
        int adjustVal = this._vocaBattleGameInfo.PlayerType == 0 ? 1 : -1;
        int gauageAdjustedValue = e.GauageValue * adjustVal;
        _room.SetServerValue("vsgauage", gauageAdjustedValue);
    }

    public void CubeBattleEndEventHandler(System.Object sender, VocaBattleEndEventArgs e)
    {
        // 연결이 끊긴 상태에서는 서버 생존테스트를 하지 않는다.
        if (!this._room.IsAlive) return;

        _room.SetServerValue("winner", e.Winner);
    }

    /// <summary>
    /// 배틀 큐브 정보가 바뀌었을 때 호출되는 함수
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public void CubeStateChangeEventHandler(System.Object sender, CubeStateChangedEventArgs e)
    {
         // 연결이 끊긴 상태에서는 서버 생존테스트를 하지 않는다.
        if( !this._room.IsAlive ) return;

        // The CubeInfo is serialized on the calling thread; only the RPC send is queued to the
        // thread pool.
        String cubeInfoString = Pathfinding.Serialization.JsonFx.JsonWriter.Serialize(e.CubeInfo);

        // send RPC with string param for cube info.
        ThreadPool.QueueUserWorkItem(o =>
        {
            _room.RPC("SetCubeInfo", cubeInfoString);
        });

    }

    /// <summary>
    /// 서버로 부터 RPC를 통해 큐브 정보를 전달받아 갱신하는 함수
    /// </summary>
    /// <param name="str">Cube Information(serialized json format)</param>
    [com.timecontents.tp.RPCMethod]
    public void SetCubeInfo(String str)
    {
        try
        {
            // Empty, null or out-of-range cube info is dropped, and any parse failure is
            // swallowed, so a bad RPC leaves the board as it was.
            CubeInfo __cubeInfo = JsonReader.Deserialize<CubeInfo>(str);
            if (__cubeInfo == null || __cubeInfo.FloorList == null || __cubeInfo.FloorList.Length == 0) return;

            Perform.OnMainThread(new Task(() => {

                // Index bounds are checked on the main thread, against whatever _cubeList holds
                // when the task runs.
                if (_cubeList == null || __cubeInfo.CubeIndex < 0 || __cubeInfo.CubeIndex >= _cubeList.Length) return;

                _cubeList[__cubeInfo.CubeIndex].SetInfo(__cubeInfo);
                
            }));
        }
        catch (Exception)
        {
            // ignore exception; 
        }
    }


    [com.timecontents.tp.RPCMethod]
    public void UseItem(String sItem)
    {
        Perform.OnMainThread(new Task(() =>
        {
            // Enum.Parse throws on unknown names, and any item other than the two handled throws
            // inside the queued task.
            Item item = (Item)Enum.Parse(typeof(Item), sItem);

            if (item == Item.ITEM_EARTHQUAKE) { EarthQuake(); }
            else if (item == Item.ITEM_BLACK_INK) { BlackInk(); }
            else throw new System.Exception("not support item");
        }));
    }

    /// <summary>
    /// Builds an alert popup whose label is msg; nothing in this class calls it.
    /// </summary>
    private void showErrorPopup(String msg)
    {
        PopupManager.AlertWindow(PopupManager.Hash(
            "Controller_Name", "Prefabs/AlertWindowController",
            "Sprite_OK", "COMMON_00_SD/btn_greenh106_bg",
            "Sprite_BG", "Bg_01_SD/img_popup_type03",
            "Set_Label", msg));
    }

    private void ComboIng(object sender, EventArgs e)
    {
        // The combo count arrives as the event sender and is parsed from its string form.
        _comboCount = int.Parse(sender.ToString());
    }

    void OnDestroy()
    {
        // 마지막 bgm 재생
        AudioSource _bgmAudioSource = SoundManager.StoredAudioSource[Sound.BGM_BATTLE_GAME.Name()] as AudioSource;
        // The stored battle BGM source, if any, is stopped when the scene's manager is destroyed.
        if (_bgmAudioSource != null)
            _bgmAudioSource.Stop();

        ComboManager.ComboIng -= ComboIng;
    }
}
