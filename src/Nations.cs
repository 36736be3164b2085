using System.Collections;
using UnityEngine;

public class Nations : MonoBehaviour
{
	/// <summary>
	/// Builds a new list on every call. Row order fixes the index that NationController reads from
	/// its checkboxes, and a usage column of "1" enables a flag.
	/// </summary>
	public static ArrayList ArrNationLanguageList()		// 모든 국가별 언어들을 일차원 배열로 만드는 함수
	{
		ArrayList countryList = new ArrayList();
		// 언어명, 영문 언어명, 국기 이미지명, 언어코드, 사용 여부, 기타, 국가코드, 현지 언어명
		countryList.Add(new string[] { "한국어", "Korean",      "korea",     "ko",   "1",  "0", "KR", "한국어"});
		countryList.Add(new string[] { "중국어", "Chinese",     "china",     "zh",   "1",  "0", "CN", "中國語"});
		countryList.Add(new string[] { "일본어", "Japanese",    "japan",     "ja",   "1",  "0", "JP", "日本語"});
		countryList.Add(new string[] { "태국어", "Thai",        "thailand",  "th",   "1",  "0", "TH", "ภาษาไทย"});
		countryList.Add(new string[] { "영어",   "English",     "usa",       "en",   "1",  "0", "KR", "English"});
		countryList.Add(new string[] { "베트남", "Vietnamese",  "vietnam",   "vi",   "1",  "0", "VN", "Việt"});
		return countryList;
	}
}
