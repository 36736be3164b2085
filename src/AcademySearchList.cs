/*
 * Builds the academy search result list. SetDataForItems destroys the previous rows and creates
 * one prefab per hashtable. It fills each row by broadcast messages and sets its business label
 * from goods_division. It then repositions the grid and scroll view. A coroutine resizes oversized
 * logos one frame later. listTemp holds the live rows and is shared by SetDataForItems,
 * TextureSizeSetting and deleteList.
 */
using UnityEngine;
using System.Collections;

public class AcademySearchList : MonoBehaviour
{
	public GameObject goAcademyListItem;
	System.Collections.ArrayList listTemp;
	UIGrid grid;
    // Use this for initialization
    void Start()
	{		
		grid = GetComponent<UIGrid>();
		grid.transform.localPosition = new Vector3(0, -88, -1);
		grid.transform.localScale = new Vector3(1,1,1);
    }
	void SetDataForItems(IList list)
	{
		// Old rows are destroyed first, so repeated searches or page changes replace rows instead
		// of stacking them.
		if(listTemp!=null){
			foreach (GameObject item in listTemp)
			{
				NGUITools.Destroy(item);
			}
		}
		listTemp = new System.Collections.ArrayList();
		foreach (Hashtable item in list)
		{
			GameObject one = (GameObject)GameObject.Instantiate((GameObject)goAcademyListItem);
			listTemp.Add(one);
			one.transform.position = new Vector3(0, 0, -1);
			one.BroadcastMessage("LoadTextureFromFileOrWWW", item);
			one.BroadcastMessage("LoadText", item);
			one.transform.parent = this.transform;
			one.transform.localScale = Vector3.one;
			// AcademySearchbutton.SetPaging looks up a child by this name to read the rows' z
			// depth.
			one.name = "AcademySearchList";

			
			// getObject is given "1" as its fallback here. Codes 1, 3 and 5 get the group member
			// key, 2 partner, 4 individual, 6 event and 7 teacher. Any other value keeps the key
			// the prefab already has.
			if("1".Equals(ExtensionMethods.getObject(item,"goods_division","1").ToString())){
				UILocalize stringValue = one.transform.Find("LabelBusiness").GetComponent<UILocalize>(); //getComponent to LabelBusiness
				stringValue.key = "MAIN_BTN_JOIN_GROUP_MEMBER"; //Value Change
				stringValue.value = Localization.Get(stringValue.key, true);
			}
			else if("2".Equals(ExtensionMethods.getObject(item,"goods_division","1").ToString())){
				UILocalize stringValue = one.transform.Find("LabelBusiness").GetComponent<UILocalize>(); //getComponent to LabelBusiness
				stringValue.key = "MAIN_BTN_JOIN_PARTNER_MEMBER"; //Value Change
				stringValue.value = Localization.Get(stringValue.key, true);
			}
			else if("3".Equals(ExtensionMethods.getObject(item,"goods_division","1").ToString())){
				UILocalize stringValue = one.transform.Find("LabelBusiness").GetComponent<UILocalize>(); //getComponent to LabelBusiness
				stringValue.key = "MAIN_BTN_JOIN_GROUP_MEMBER"; //Value Change
				stringValue.value = Localization.Get(stringValue.key, true);
			}
			else if("4".Equals(ExtensionMethods.getObject(item,"goods_division","1").ToString())){
				UILocalize stringValue = one.transform.Find("LabelBusiness").GetComponent<UILocalize>(); //getComponent to LabelBusiness
				stringValue.key = "MAIN_BTN_JOIN_INDIVIDUAL_MEMBER"; //Value Change
				stringValue.value = Localization.Get(stringValue.key, true);
			}
			else if("5".Equals(ExtensionMethods.getObject(item,"goods_division","1").ToString())){
				UILocalize stringValue = one.transform.Find("LabelBusiness").GetComponent<UILocalize>(); //getComponent to LabelBusiness
				stringValue.key = "MAIN_BTN_JOIN_GROUP_MEMBER"; //Value Change
				stringValue.value = Localization.Get(stringValue.key, true);
			}
			else if("6".Equals(ExtensionMethods.getObject(item,"goods_division","1").ToString())){
				UILocalize stringValue = one.transform.Find("LabelBusiness").GetComponent<UILocalize>(); //getComponent to LabelBusiness
				stringValue.key = "MAIN_BTN_JOIN_EVENT_MEMBER"; //Value Change
				stringValue.value = Localization.Get(stringValue.key, true);
			}
            else if ("7".Equals(ExtensionMethods.getObject(item,"goods_division","1").ToString())) {
                    UILocalize stringValue = one.transform.Find("LabelBusiness").GetComponent<UILocalize>(); //getComponent to LabelBusiness
                    stringValue.key = "MAIN_BTN_JOIN_TEACHER_MEMBER"; //Value Change
                    stringValue.value = Localization.Get(stringValue.key, true);

            }

            // The raw division code is kept as label text, in the same digit form that
            // AcademySelectButton.OnClick compares against.
            one.transform.Find("LabelBusiness_N").GetComponent<UILabel>().text = ExtensionMethods.getObject(item, "goods_division", "1").ToString();
		}	
		grid.Reposition();
		// The scroll view is taken from this object's parent, so the grid must sit directly under
		// a UIScrollView.
		gameObject.transform.parent.GetComponent<UIScrollView>().ResetPosition();
		StartCoroutine("TextureSizeSetting");
	}
	IEnumerator TextureSizeSetting(){
		// Waiting one frame lets the new rows run their Start and other first-frame setup before
		// their textures are measured.
		yield return null;
		foreach (GameObject obj in listTemp)
		{
			GameObject texObj = obj.transform.Find("LogoTexture").gameObject;
			texObj.GetComponent<UITexture>().MakePixelPerfect();
			float width = texObj.GetComponent<UITexture>().width;
			float height = texObj.GetComponent<UITexture>().height;
			// A logo wider or taller than 101 pixels gets width 100, with height scaled by the
			// same factor. For example, 300x150 becomes 100x50, since 150 / (300 / 100) = 50.
			if(width>101 || height>101){
				texObj.GetComponent<UITexture>().width = 100;
                texObj.GetComponent<UITexture>().height = (int) (height / (width / 100f));
				
			}
		}
	}
    /// <summary>
    /// Destroys the current rows without building new ones. It is reached by message when a list
    /// toggle is switched off.
    /// </summary>
    void deleteList()
    {
        if (listTemp != null) {
            foreach (GameObject item in listTemp) {
                NGUITools.Destroy(item);
            }
        }

    }
}
