/*
 * Tracks remaining lives as star sprites that are either on or off. Init lights every star. Each
 * miss turns off the lowest-indexed lit star, and the count is the number still lit.
 */
using System;
using UnityEngine;

public class ListeningStarManager : MonoBehaviour
{
		public GameObject[] Stars;

		public void OnStarInit()
		{
				for(int i = 0; i < Stars.Length; i++)
				{
						Stars[i].GetComponent<UISprite>().spriteName = "ico_star_on";
				}
		}

		/// <returns>계속 하는가</returns>
		public bool IsStarMinusAndContinueGame()
		{
				// With three stars, the first two misses return true and the third returns false.
				// A call when no star is lit also returns false.
				for(int i = 0; i < Stars.Length; i++)
				{
						if("ico_star_on".Equals(Stars[i].GetComponent<UISprite>().spriteName))
						{
								Stars[i].GetComponent<UISprite>().spriteName = "ico_star_off";
								
								if(i == Stars.Length-1)
								{
										return false;
								}
								else
								{
										return true;
								}
						}
				}
				return false;
		}

		public int OnStarCount()
		{
				int count = 0;
				
				for(int i = 0; i < Stars.Length; i++)
				{
						if("ico_star_on".Equals(Stars[i].GetComponent<UISprite>().spriteName))
						{
								count++;
						}
				}

				return count;
		}
}
