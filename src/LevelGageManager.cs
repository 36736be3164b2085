using UnityEngine;

public class LevelGageManager : MonoBehaviour {
	public void SetLevelGage(int level) {
		if (!hasBaseScaleX) {
			baseScaleX = transform.localScale.x;
			hasBaseScaleX = true;
		}
		float x = baseScaleX;
		
		// level and maxLevel are combined as floats: level 50 with width 2 gives (50/100)*2 = 1.
		// The scale at the first call is the base, so repeated calls do not compound.
		float value = (level / maxLevel) * x;
		transform.localScale = new Vector3(value,
		                                   transform.localScale.y, 
		                                   transform.localScale.z);
	}

	float maxLevel = 100;
	float baseScaleX;
	bool hasBaseScaleX = false;
}
