/*
 * Turns a number string such as "-1234.5%" into text with thousands groups, sign, fraction and
 * percent. It then shows that text either on a child UILabel or as a row of sprite children built
 * from the numberToImage prefab. NumberToString adds new sprite children on every call and can
 * centre the row. DontDestroyNumberToString instead reuses children named "number1", "number2" and
 * so on, and deletes extras, so repeated calls keep one child per character. ClearNumber removes
 * children whose names start with "number", and both builders return the summed width of the row.
 */
using System;
using System.Net.Sockets;
using UnityEngine;


public class CommonNumberToSprite : MonoBehaviour {
	/// <summary>
	/// Prefix of every sprite name, with a digit or a code from 10 to 14 appended; also the name of
	/// the child label used in label mode.
	/// </summary>
	public string strSpriteName;
	public bool isAlignCenter=false;
	int isStatus=0;
	/// <summary>
	/// Parsed into isStatus at the start of each build when not empty; "1" picks label mode and any
	/// other number picks sprites.
	/// </summary>
	public string isSystemStatus;
    GameObject numberPrefab;
	
	/// <summary>
	/// Worked example for "-1234.5%": the percent is stripped and kept, the float prints as
	/// "-1234.5", the integer part 1234 becomes "1,234", the minus from the input is put back, then
	/// the fraction "5" and the percent are appended, giving "-1,234.5%". A "+" or "-" found
	/// anywhere in num is placed in front, wherever it stood.
	/// </summary>
	public float NumberToString(string num, string per = "") 
	{
		if (isSystemStatus!="")
		{
			isStatus = int.Parse(isSystemStatus);
		}
		
		float NTFloat;
		string strper = per;
		string strtemp = "";
		float fNumLength = 0;
		
		if(num.IndexOf("%")>-1){
			strper = "%";
			NTFloat = float.Parse(num.Replace("%", ""));
		}else{
			NTFloat = float.Parse(num);
		}
		
		// The integer part is taken from the float's own text, printed without exponent form so
		// that large values and tiny fractions parse as int here.
		string strNum = NTFloat.ToString("0.##########").Split('.')[0].ToString();//소수점 이하 버림
		int nTemp1;
		
		
		// Math.Abs drops the sign so the group format sees a positive value; the sign is added
		// back from the raw input text below.
		nTemp1 = Math.Abs(int.Parse(strNum));
		strNum = nTemp1.ToString("#,##0");
		
		
		if(num.IndexOf("+")>-1){
			strNum = "+"+strNum;
		}
		if(num.IndexOf("-")>-1){
			strNum = "-"+strNum;
		}
		
		// The fraction is copied as the float prints it, so precision is the float's seven
		// significant digits, not the input's digits.
		if(NTFloat.ToString("0.##########").IndexOf(".")>-1){
			strNum = strNum+"."+NTFloat.ToString("0.##########").Split('.')[1];
		}
		
		strNum = strNum+strper;
		char[] nNumArray = strNum.ToCharArray();
		
		
		//레거시 글자 숨기기
		UILabel[] nComponentLabel = GetComponentsInChildren<UILabel>();
		// Every child label is hidden first, so sprite mode shows no label and label mode shows
		// only the matching one again.
		foreach(UILabel nObj in nComponentLabel)
		{
			nObj.enabled = false;
		}
		
		//OS버전에 따른 나누기
		if(isStatus ==1){//유니티버전이 이상하면
			//레거시 구성품 보이기
			foreach(UILabel nObj in nComponentLabel)
			{
				if(nObj.name == strSpriteName.ToString())
				{
					nObj.enabled = true;
					nObj.text = strNum;
					if(strper != "")
					{
						nObj.text = nObj.text;
					}
					break;
				}
			}
		} else {//유니티 사용

			float nInitalScale = 0;                
			int nSubNum = 5;
			//닷 처리 시작
			for (int i = nNumArray.Length -1; i >= 0; i--)
			{
				numberPrefab = NGUITools.AddChild(this.gameObject, Resources.Load("Prefabs/numberToImage") as GameObject);
				// Digits use themselves as the code, "," is 10, "%" 11, "." 12, "+" 13 and "-" 14.
				// The step to the next character is the sprite width minus nSubNum. Digits and "%"
				// overlap by 5, "," and "." get 8 extra, and "+" and "-" keep the previous
				// character's value. A 20-pixel digit steps 15, and a 6-pixel comma steps 14.
				if(nNumArray[i].ToString() == ",")
				{
					nSubNum = -8;
					strtemp = "10";
				} else if(nNumArray[i].ToString() == "%"){
					nSubNum = 5;
					strtemp = "11";
				} else if(nNumArray[i].ToString() == "."){
					nSubNum = -8;
					strtemp = "12";
				} else if(nNumArray[i].ToString() == "+"){
					strtemp = "13";
				} else if(nNumArray[i].ToString() == "-"){
					strtemp = "14";
				} else {
					nSubNum = 5;
					strtemp = nNumArray[i].ToString();
				}
				numberPrefab.GetComponent<UISprite>().spriteName = strSpriteName+strtemp;
				numberPrefab.GetComponent<UISprite>().MakePixelPerfect();
				numberPrefab.transform.localPosition = new Vector3(-fNumLength, 0, -0.5f);
				fNumLength += numberPrefab.GetComponent<UISprite>().width-nSubNum;

				if(isAlignCenter)
				{
					if(i==nNumArray.Length-1)
					{
						// The x scale of the first sprite placed, which is the rightmost
						// character, feeds the centring formula below.
						nInitalScale = numberPrefab.transform.localScale.x;
					}
				}
			}
			if(isAlignCenter)
			{
				// Subtracts half that scale and 6 from the total and adds back the last nSubNum,
				// which belongs to the leftmost character.
				fNumLength = (fNumLength) - (nInitalScale*0.5f) - 6f + nSubNum;
			}
		}
		return fNumLength;
	}
	//숫자초기화
	public void ClearNumber()
	{
		for(int i = 0; i < gameObject.transform.childCount; i++)
		{
			GameObject obj = gameObject.transform.GetChild(i).gameObject;
			// Matches the "numberN" children named by DontDestroyNumberToString.
			if(obj.name.StartsWith("number"))
			{
				NGUITools.Destroy(obj);
			}
			
		}
	}
	
	
	//Dont Destroy형 시작
	public float DontDestroyNumberToString(string num, string per) 
	{
		if (isSystemStatus!="")
		{
			isStatus = int.Parse(isSystemStatus);
		}
		
		float NTFloat;
		string strper = per;
		string strtemp = "";
		float fNumLength = 0;
		
		if(num.IndexOf("%")>-1){
			strper = "%";
			NTFloat = float.Parse(num.Replace("%", ""));
		}else{
			NTFloat = float.Parse(num);
		}
		
		
		string strNum = NTFloat.ToString("0.##########").Split('.')[0].ToString();//소수점 이하 버림
		int nTemp1;
		
		
		nTemp1 = Math.Abs(int.Parse(strNum));
		strNum = nTemp1.ToString("#,##0");
		
		
		if(num.IndexOf("+")>-1){
			strNum = "+"+strNum;
		}
		if(num.IndexOf("-")>-1){
			strNum = "-"+strNum;
		}
		
		if(NTFloat.ToString("0.##########").IndexOf(".")>-1){
			strNum = strNum+"."+NTFloat.ToString("0.##########").Split('.')[1];
		}
		
		strNum = strNum+strper;
		char[] nNumArray = strNum.ToCharArray();
		
		
		//레거시 글자 숨기기
		UILabel[] nComponentLabel = GetComponentsInChildren<UILabel>();
		foreach(UILabel nObj in nComponentLabel)
		{
			nObj.enabled = false;
		}
		
		//OS버전에 따른 나누기
		if(isStatus ==1){//유니티버전이 이상하면
			//레거시 구성품 보이기
			foreach(UILabel nObj in nComponentLabel)
			{
				if(nObj.name == strSpriteName.ToString())
				{
					nObj.enabled = true;
					nObj.text = strNum;
					if(strper != "")
					{
						nObj.text = nObj.text;
					}
					break;
				}
			}
		} else {//유니티 사용
			int nSubNum = 5;
				
			int nArray = nNumArray.Length;
			Transform numberChild = null;
			for (int i = nNumArray.Length -1; i >= 0; i--)
			{
				if(nNumArray[i].ToString() == ",")
				{
					nSubNum = -8;
					strtemp = "10";
				} else if(nNumArray[i].ToString() == "%"){
					nSubNum = 5;
					strtemp = "11";
				} else if(nNumArray[i].ToString() == "."){
					nSubNum = -8;
					strtemp = "12";
				} else if(nNumArray[i].ToString() == "+"){
					strtemp = "13";
				} else if(nNumArray[i].ToString() == "-"){
					strtemp = "14";
				} else {
					nSubNum = 5;
					strtemp = nNumArray[i].ToString();
				}
				
				// Children are numbered from the right, so the last character is "number1" and a
				// later, shorter value keeps its ones digit on the same child.
				numberChild = gameObject.transform.Find("number"+(nArray-i));//찾기
				
				if(numberChild == null)
				{
					numberPrefab = NGUITools.AddChild(this.gameObject, Resources.Load("Prefabs/numberToImage") as GameObject);
					numberPrefab.name = "number"+(nArray-i);
				}else{
					numberPrefab = numberChild.gameObject;
				}
				
				numberPrefab.GetComponent<UISprite>().spriteName = strSpriteName+strtemp;
				numberPrefab.GetComponent<UISprite>().MakePixelPerfect();
				numberPrefab.transform.localPosition = new Vector3(-fNumLength, 0, -0.5f);
				// This step uses the child's x scale instead of the sprite width, and no centring
				// is applied in this method.
				fNumLength += numberPrefab.transform.localScale.x-nSubNum;
			}
			// Children left over from a longer earlier number are removed.
			for(int j = gameObject.transform.childCount; j > nArray; j--)
			{
				numberChild = gameObject.transform.Find("number"+j);
				if(numberChild != null)
				{
					NGUITools.Destroy(numberChild.gameObject);
				}
			}
		}
		return fNumLength;
	}
	
	public void setNumberPosition(GameObject parentObj, GameObject thisObj, string status)
	{
		// Copies only the parent's local x; thisObj keeps its own y and z.
		thisObj.transform.localPosition = new Vector3(parentObj.gameObject.transform.localPosition.x, thisObj.transform.localPosition.y, thisObj.transform.localPosition.z);
	}
}
