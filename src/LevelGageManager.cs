using UnityEngine;

public class LevelGageManager : MonoBehaviour {
	public void SetLevelGage(int level) {
		float x = transform.localScale.x;
		
		// level and maxLevel are combined as floats: level 50 with width 2 gives (50/100)*2 = 1.
		// The current scale is the base, so repeated calls shrink it step by step.
		float value = (level / maxLevel) * x;
		transform.localScale = new Vector3(value,
		                                   transform.localScale.y, 
		                                   transform.localScale.z);
	}

	float maxLevel = 100;
}
