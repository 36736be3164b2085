using UnityEngine;

/// <summary>
/// <para>게임규칙을 정의합니다</para>
/// </summary>
public class Rule:MonoBehaviour
{
	/// <summary>
	/// <para>'게임 의상'의 가격을 결정합니다.</para>
	/// <para>파라미터는 의상의 grade를 설정합니다.</para>
	/// </summary>
	public static float GoodsLevel(char ch){
		float rv = 0f;
		switch (ch) {
			// Grades A and B share the 0.7 discount, and unknown grades fall back to 1.
			case 'A':case 'B' : rv = 0.7f;break;
			case 'C' : rv = 1.0f;break;
			case 'D' : rv = 1.25f;break;
			case 'E' : rv = 1.5f;break;
			case 'F' : rv = 2.0f;break;
			default: rv = 1f;break;
			
		}
		 return rv;
	}
    /// <summary>
    /// <para>'스페셜 의상'의 가격을 결정합니다.</para>
    /// <para>파라미터는 의상의 grade를 설정합니다.</para>
    /// </summary>
    public static float GoodsLevel_SP(char ch)
    {
        float rv = 0f;
        switch (ch)
        {
            case 'A': rv = 1.0f; break;
            case 'B':  rv = 1.2f; break;
            case 'C': rv = 1.3f; break;
            case 'D': rv = 1.5f; break;
            case 'E': rv = 1.75f; break;
            case 'F': rv = 2.0f; break;
            // Unknown grades price at 1, the same as grade A.
            default: rv = 1f; break;
        }
        return rv;
    }
}
