/*
 * Shows a score as a row of number sprites with a rolling effect. EffectMyScore formats the score
 * with thousands separators and adds one Number prefab child per character. It lays the children
 * out left to right, then cycles every digit sprite through the digits for 40 steps. It then
 * starts ChangeScore, which fills in the real characters from right to left. The two coroutines
 * share formatScore and arrSprite, so ChangeScore relies on EffectMyScore having filled both
 * first.
 */
using UnityEngine;
using System.Collections;

public class RankingEffectScore : MonoBehaviour {
	private UISprite[] arrSprite;
	private string formatScore;

	private IEnumerator EffectMyScore(string score){
		
		if(score != null && score != ""){
			// int.Parse throws on text that is not a whole number. For 1234567 the format gives
			// "1,234,567", which is 9 characters and so 9 children. For 0, "#,###" gives an empty
			// string, so the next check turns it into "0".
			formatScore = string.Format("{0:#,###}",int.Parse(score));
			
			if(formatScore == ""){
				formatScore = "0";
			}
			
			(Resources.Load("Prefabs/Number") as GameObject).GetComponent<UISprite>().spriteName = "img_join_num0";
			
			//갯수 만큼 생성해주구..
			for(int i = 0 ; i < formatScore.Length ; i++){
				NGUITools.AddChild(this.gameObject, Resources.Load("Prefabs/Number") as GameObject);
			}
			
			
			//차일드들 다가져와라..ㅎ
			arrSprite = this.gameObject.GetComponentsInChildren<UISprite>();
			
			
			//해당 넘버에 점수별로 이미지 입혀주고..위치도 강제지정해주기.
			for( int j= 0 ; j < formatScore.Length ; j++){
				
				//**점수 형식에 콤마가 포함되어 있을 떄..**//
				if(formatScore[j].ToString().Equals(",")){
				
					arrSprite[j].spriteName = "img_join_num10";
					
					arrSprite[j].MakePixelPerfect();
					
					// A comma sits 15 units right of the previous sprite and 5 units lower. j-1 is
					// always valid here, because the format never puts a comma first.
					arrSprite[j].transform.localPosition = new Vector3(arrSprite[j-1].transform.localPosition.x + 15,-5f,0);
					
					
				//**점수 형식에 콤마가 포함된 후의 숫자 일 때 ..**//
				}else{
					
					arrSprite[j].MakePixelPerfect();
						
					if(j > 0){
							
						if(formatScore[j-1].ToString().Equals(",")){//직전에 콤마가 필요할 때
							// A digit after a comma moves 9 units and one after a digit moves 15,
							// starting at x=10. For "1,234" this gives 1 at 10, the comma at 25, 2
							// at 34, 3 at 49 and 4 at 64.
							arrSprite[j].transform.localPosition = new Vector3(arrSprite[j-1].transform.localPosition.x + 9,0,0);
						
						}else{//직전이 그냥 숫자 일때..
							arrSprite[j].transform.localPosition = new Vector3(arrSprite[j-1].transform.localPosition.x + 15,0,0);
						}
						
					}else if(j == 0){//맨첨에 왼쪽에 붙이기 .
						arrSprite[j].transform.localPosition = new Vector3(10,0,0);
					}
				}
			}
			
			
			//*************에펙 시작 .**************//
						
			int count = 0;
			// Resetting i to 0 at 9 makes the next pass use 1, so the sequence runs 0 to 9 and
			// then 1 to 9 repeatedly. The count check ends the roll after 40 frames of at least
			// 0.01 seconds each.
			for(int i = 0 ; i <= 9 ; i++){
				int k = 0;
				
				//데이터 스트림에 입혀주기..
				for(k = 0 ; k < formatScore.Length ; k++){
					
					//콤마일 때 
					if(formatScore[k].ToString().Equals(",")){
					
					}else{
						//이펙트 걸어주는 부분.
						arrSprite[k].spriteName = "img_join_num" + i.ToString();
					}
				}
				
				if(i == 9){
					i = 0;
				}	
				
				count++;
				
				yield return new WaitForSeconds(0.01f);//딜레이 걸어주고..
				
				if(count == 40 ){
					break;
				}	
			
		    }
			
			// ChangeScore is started by name so that it can later be stopped by name.
			StartCoroutine("ChangeScore");
		}
	}
	
	private IEnumerator ChangeScore(){
		
		// Sets the final characters from right to left, one every 0.002 seconds, using
		// img_join_num10 for commas.
		for(int stringSize = formatScore.Length - 1 ; stringSize >= 0; stringSize--){
			if(formatScore[stringSize].ToString().Equals(",")){
				arrSprite[stringSize].spriteName = "img_join_num10";
			}else{
				arrSprite[stringSize].spriteName = "img_join_num"+ formatScore[stringSize].ToString();
			}
			arrSprite[stringSize].MakePixelPerfect();
			yield return new WaitForSeconds(0.002f);
		}
		
		yield return null;
		
		StopCoroutine("EffectMyScore");
		StopCoroutine("ChangeScore");	
	}
}
