/*
 * Builds two rows under Panel_Sub: ownership cubes in OwnSet and count markers in SingleCount, one
 * pair per FloorList entry plus one extra pair for the current State. Each cube's sprite marks the
 * entry as the player's own type, another type, or -1 (no owner). SetGameInfo must assign
 * _vocaBattleGameInfo before AddOwnCheck runs, because the sprite choice reads PlayerType from it.
 */
using UnityEngine;

public class VocaBattleFloor : MonoBehaviour {

    private float _fOwnStartPositionX = -220.0f;
    private float _fOwnStartPositionY = -160.0f;

    private float _fSingleStartPositionX = -250.0f;
    private float _fSingleStartPositionY = 5.0f;

    private float _fOwnMargin = 110.0f;
    private float _fSingleMargin = 45.0f;

    public int State = 0;
    private VocaBattleGameInfo _vocaBattleGameInfo;

    void Awake()
    {
        // State starts at -1, so the extra cube shows as unowned until State is set.
        State = -1;
    }

    private void SetGameInfo(VocaBattleGameInfo gameInfo)
    {
        _vocaBattleGameInfo = gameInfo;
    }

    public void AddOwnCheck(CubeInfo info)
    {
        // One slot more than FloorList; for example, 3 floor entries give 4 cubes, and the last
        // one shows State.
        int nCnt = (info.FloorList.Length + 1);

        float fOwnStartPositionX = _fOwnStartPositionX;
        float fOwnStartPositionY = _fOwnStartPositionY;

        float fSingleStartPositionX = _fSingleStartPositionX;
        float fSingleStartPositionY = _fSingleStartPositionY;

        for (int i = 0; i < nCnt; i++)
        {
            GameObject clone;

            clone = Instantiate(Resources.Load("Prefabs/VocaBattleOwnCube")) as GameObject;
            clone.transform.parent = gameObject.transform.Find("Panel_Sub").transform.Find("OwnSet").transform;
            clone.transform.localScale = Vector3.one;
            clone.transform.localPosition = new Vector3(fOwnStartPositionX, fOwnStartPositionY, 0);

            // Own cubes step 110 from x=-220, giving -220, -110, 0 and 110 for four cubes.
            fOwnStartPositionX += _fOwnMargin;

            clone.name = "OwnCheck" + i;

            // The last pass reads State, since index nCnt-1 would fall outside FloorList.
            int type = ((i == (nCnt - 1)) ? State : info.FloorList[i]);

            if (type == _vocaBattleGameInfo.PlayerType)
            {
                clone.transform.Find("sprite").GetComponent<UISprite>().spriteName = "img_battle_step03";
            }
            else if (type != -1)
            {
                // Any type other than the player's or -1 gets this sprite, while -1 keeps the
                // prefab's default.
                clone.transform.Find("sprite").GetComponent<UISprite>().spriteName = "img_battle_step02";
            }

            //count
            clone = Instantiate(Resources.Load("Prefabs/VocaBattelCubeCheckCount")) as GameObject;
            clone.transform.parent = gameObject.transform.Find("Panel_Sub").transform.Find("SingleCount").transform;
            clone.transform.localScale = Vector3.one;
            clone.transform.localPosition = new Vector3(fSingleStartPositionX, fSingleStartPositionY, 0);

            // Count markers step 45 from x=-250, giving -250, -205, -160 and so on.
            fSingleStartPositionX += _fSingleMargin;

            clone.name = "single" + i;
        }
    }
}
