/*
 * Builds a row of word labels from a marked-up string and centres the row on the scene object
 * named "CalbezoLabel". SetLabel splits the text on '{' and '}' and makes one child from the
 * LabelGroup prefab for each non-blank piece. A piece with '|' puts its first part in the hanja
 * label and a later part above it as a reading. Pieces are laid left to right by a running width.
 * setMeanLabel must be called before SetLabel, because it picks the row's final height.
 */
using UnityEngine;

public class VocaCalbezoLabel : MonoBehaviour {
	public GameObject LabelGroup;
	bool _isMeanLabel;
	
	public void setMeanLabel(bool isMean){
		_isMeanLabel = isMean;
	}

	public void SetLabel(string text)
	{		
		if(text == null) {
			return;
		}
		
		// Any object in the scene tagged "CalbezoLabelGroup" is removed, not only children of this
		// one, so earlier rows do not pile up.
		if(LabelGroup != null){
			foreach(GameObject destroyObj in GameObject.FindGameObjectsWithTag("CalbezoLabelGroup")){
				Object.DestroyImmediate(destroyObj);
			}
		}

		
		// textLen counts blank pieces too, so "{漢字|かんじ}です" splits into "", "漢字|かんじ", "です" and
		// gives textLen 3.
		string[] temp = text.Split(new char[2] { '{', '}' });
		int textLen = temp.Length;
		
		int ruby_ok_count = 0;
		float testBucket = 0;
		int iterator = 0;
		float fHeight = 0;
		
		foreach(string restument in temp){
			if(restument.Trim().Equals("")) {
				continue;
			}
			
			GameObject lableObj = NGUITools.AddChild(this.gameObject, LabelGroup);
			NGUITools.Destroy(lableObj.transform.GetComponent<UIPanel>());
			
			UILabel hi = lableObj.transform.Find("hiragana_label").GetComponent<UILabel>();
			UILabel ha = lableObj.transform.Find("hanja_label").GetComponent<UILabel>();	
			
			
			if(restument.IndexOf("|") > -1) {
				// When there are several reading parts, the last one wins. The reading box is 40
				// units per base character: "漢字" gives width 80, centred at x 40 and raised 30.
				string[] rubyTemp = restument.Split("|"[0]);		
				int jungbonwordTextLen = 0;
				string rubyText = "";
				
				for(int i=0; i < rubyTemp.Length; i++) {
					rubyText = rubyTemp[i].ToString();
					if(i == 0) {
						jungbonwordTextLen = rubyText.Length;
						ha.text = rubyTemp[i].ToString();
					}
					else {
						hi.text = rubyTemp[i].ToString();
						int ZHeihgt = jungbonwordTextLen * 40;
						hi.width = ZHeihgt;
						hi.transform.localPosition = new Vector3((ZHeihgt / 2), 30, 0);
					}
				}
				ruby_ok_count++;
			}else{
				ha.text = restument;
			}
			
			float fontSizeWidth = ha.relativeSize.x;
			int fontSizeHeight = ha.fontSize;
			fHeight = (fontSizeWidth * fontSizeHeight);
			iterator++;
			// iterator counts only non-blank pieces, so the first label keeps the prefab's
			// position and each later one starts where the running width ended.
			if(textLen > 1 && iterator > 1) {
				lableObj.transform.localPosition = new Vector3(testBucket, 0, 0);
			}
			testBucket += fHeight;
			
			
			// Text with no braces stays one piece and is shown as a single centred line up to 550
			// wide.
			if(textLen == 1) {
				if(_isMeanLabel)
					GameObject.Find("CalbezoLabel").transform.localPosition = new Vector3(15, 80, -1);
				else
					GameObject.Find("CalbezoLabel").transform.localPosition = new Vector3(15, 240, -1);
				
				ha.lineWidth = 550;
				ha.pivot = UIWidget.Pivot.Center;
				ha.transform.localPosition = new Vector3(0, 0, 0);
			}

		}
		// Shifts the row left by a share of its total width: half for a meaning label, three
		// quarters otherwise.
		if(textLen > 1) {
			if(_isMeanLabel) {
				GameObject.Find("CalbezoLabel").transform.localPosition = new Vector3((-testBucket * 0.5f) + 15, 70, -1);
			}else{
				GameObject.Find("CalbezoLabel").transform.localPosition = new Vector3((-testBucket * 1.5f)/2 + 15, 240, -1);
			}
		}
	}
}
