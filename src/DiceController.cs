/*
 * Turns FingerGestures events into dice actions and camera moves, with y as the camera's height.
 * Swipes and taps on objects named dice_ are forwarded with SendMessage; a swipe first sets
 * Dice.torqueFrames. Double tap, pinch and drag move the camera. Awake fixes the height range, and
 * cameraPinchRatio sets how far pinch and drag may pan. The shared phase field makes swipe and
 * drag wait while a pinch is under way.
 */
using UnityEngine;

public class DiceController : MonoBehaviour {
	public Camera camera;
	public Camera orthCamera;
	public Wall wall;

	public float minSwipeVelocity = 200f;
	public float cameraZoomRatio = 2f;
	public static int diceTapCount;
	
	private Vector3 cameraPositionOrg;
	private GameObject particlePrefabs;
	
	private float sensitive = 0.03f;
	public static float cameraMin;
	public static float cameraMax;
	/// <summary>
	/// This is cameraMax divided by the current height: 1 at full zoom-out and cameraZoomRatio at
	/// full zoom-in. The pan limit is wall size * (1 - 1/ratio) / 2, so a ratio of 1 allows no
	/// panning and a ratio of 2 allows a quarter of the wall either side.
	/// </summary>
	private float cameraPinchRatio = 1.0f;
	
	private ContinuousGesturePhase phase = ContinuousGesturePhase.Ended;
	
	private Vector3 startPosition;
	private Vector3 startPositionPre;
	private float dragSencitive = 1.0f;

    void Awake()
    {  
        // This is the height at which a visible height of wallWidth / gameAreaRatio fits the
        // vertical field of view, plus 0.1. For wallWidth 8, ratio 2 and a 60 degree view: 2 / tan
        // 30 ≈ 3.46, giving about 3.56.
        cameraMax = wall.wallWidth / GameManager.gameAreaRatio * 0.5f / Mathf.Tan (0.5f * (camera.fieldOfView * Mathf.Deg2Rad)) + 0.1f;
        cameraMin = cameraMax / cameraZoomRatio;
        cameraPositionOrg = camera.transform.position;
        cameraPositionOrg.y = cameraMax;
        camera.transform.position = cameraPositionOrg;
    }
    void Start()
	{
		particlePrefabs = Resources.Load("Particles/Prefabs/_TabGround") as GameObject;
	}
	
	void OnSwipe( SwipeGesture gesture ) {
		Hint.DismissHintWindow();
		
		if (phase != ContinuousGesturePhase.Ended) return;
		if ( gesture.Velocity < minSwipeVelocity ) return;
		
		GameObject obj = gesture.StartSelection;
		// This is set before the target is checked. A swipe of 1000 px/s gives 8 frames, which
		// RotateDice clamps into 3..20.
		Dice.torqueFrames = Mathf.RoundToInt( gesture.Velocity * 0.008f );
		
		if ( obj != null && obj.name.StartsWith("dice_") ) {
			if (gesture.Direction == FingerGestures.SwipeDirection.Left)
				obj.SendMessage("RotateLeft", SendMessageOptions.DontRequireReceiver);
			else if (gesture.Direction == FingerGestures.SwipeDirection.Right)
				obj.SendMessage("RotateRight", SendMessageOptions.DontRequireReceiver);
			else if (gesture.Direction == FingerGestures.SwipeDirection.Up)
				obj.SendMessage("RotateUp", SendMessageOptions.DontRequireReceiver);
			else if (gesture.Direction == FingerGestures.SwipeDirection.Down)
				obj.SendMessage("RotateDown", SendMessageOptions.DontRequireReceiver);
			else if ((int)gesture.Direction == 128)
				obj.SendMessage("RotateLowerLeft", SendMessageOptions.DontRequireReceiver);
			else if (gesture.Direction == FingerGestures.SwipeDirection.DownRight)
				obj.SendMessage("RotateLowerRight", SendMessageOptions.DontRequireReceiver);
			else if (gesture.Direction == FingerGestures.SwipeDirection.UpLeft)
				obj.SendMessage("RotateUpperLeft", SendMessageOptions.DontRequireReceiver);
			else if (gesture.Direction == FingerGestures.SwipeDirection.UpRight)
				obj.SendMessage("RotateUpperRight", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void OnSingleTap( TapGesture gesture ) {
		if ( UICamera.hoveredObject != null ) {
		   return;
		}

        // Presses held for at least pressDuration do not count as taps. Taps over NGUI widgets are
        // also ignored, as are taps on dice whose render layer is hidden.
        if ( gesture.ElapsedTime >= TapGestureEx.pressDuration ) {
			return;
		}	
		
		Hint.DismissHintWindow();
		
		GameObject obj = gesture.Selection;
		
		if ( obj != null &&  obj.name.StartsWith("dice_")  && obj.GetComponent<Dice>().diceRenderLayer.activeSelf)
		{
			
			diceTapCount ++;
			obj.SendMessage ("OnTapDice", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	void OnDoubleTap( TapGesture gesture ) {
		Hint.DismissHintWindow();
		
		Vector2 pos = gesture.Position;
		// Skips the time-gauge strip on the left and the question sheet above the game area, both
		// of which QuestionSheet measures.
		if ( pos.x <= QuestionSheet.ignoredTouchArea.x || pos.y >= QuestionSheet.ignoredTouchArea.y ) {
			return;
		}

        GameObject obj = gesture.Selection;
        if (obj != null && obj.tag == "dice")
        {
            return;
        }
        
		Vector3 targetPosition = camera.ScreenToWorldPoint ( new Vector3( pos.x, pos.y, camera.transform.position.y ) );
		GameObject particle = (GameObject)Instantiate( particlePrefabs );
		particle.transform.localPosition = targetPosition;
       
		// Acts as a toggle: any zoomed-in camera returns to the centre at cameraMax; otherwise the
		// camera zooms to cameraMin over the tapped point.
		if ( camera.transform.position.y < cameraMax ) {
			cameraPositionOrg = new Vector3( 0, cameraMax, 0 );
		} else {	
			// At cameraMin the view covers 1 / cameraZoomRatio of the area, so its centre is kept
			// half that width from each edge. A ratio of 2 gives 0.25, which confines the tap to
			// the middle half of the area.
			float minRatio = 0.5f / cameraZoomRatio;
			pos = new Vector2( Mathf.Clamp( pos.x, GameManager.gameAreaWidth * minRatio + QuestionSheet.ignoredTouchArea.x, GameManager.gameAreaWidth * (1-minRatio) + QuestionSheet.ignoredTouchArea.x),
			                   Mathf.Clamp( pos.y, GameManager.gameAreaHeight * minRatio, GameManager.gameAreaHeight * (1-minRatio) ) );
			
			Vector3 clickPos = camera.ScreenToWorldPoint ( new Vector3( pos.x, pos.y, camera.transform.position.y ) );
			cameraPositionOrg = new Vector3( clickPos.x, cameraMin, clickPos.z );
		}
		
		cameraPinchRatio = cameraMax / cameraPositionOrg.y;
		iTween.MoveTo( camera.gameObject, cameraPositionOrg, 0.6f );
	}
	
	void OnLongPress( LongPressGesture gesture ) {
	}
	
	void OnPinch( PinchGesture gesture )
	{
		Hint.DismissHintWindow();
		
		phase = gesture.Phase;
		Vector2 fingerPos = gesture.StartPosition;
		
		Vector3 position = camera.transform.position;
		if (gesture.Phase == ContinuousGesturePhase.Started)
		{	
			startPositionPre =camera.ScreenToWorldPoint ( new Vector3( fingerPos.x, fingerPos.y, position.y ) );
		}
		
		float baseRatio = 1 - 1/cameraPinchRatio;
		// Each unit of pinch delta lowers the camera by 0.03, so a delta of 100 moves it 3 units
		// down.
		position.y -= sensitive*gesture.Delta;
		Vector3 markerPos = camera.ScreenToWorldPoint ( new Vector3( fingerPos.x, fingerPos.y, position.y ) );
		// Shifting by how far the world point under the starting finger moved keeps that point
		// under the finger, so the zoom heads toward it.
		position.x -= (markerPos - startPositionPre).x;
		position.z -= (markerPos - startPositionPre).z;
		
		float max_x = wall.wallWidth * baseRatio * 0.5f;
		float max_z = wall.wallDepth * baseRatio * 0.5f;
		
		position = new Vector3( 
			                   Mathf.Clamp(position.x , -max_x, max_x),
								Mathf.Clamp(position.y, cameraMin, cameraMax),
                               Mathf.Clamp(position.z , -max_z, max_z));
		camera.transform.position = position;
		
		cameraPinchRatio = cameraMax/position.y;
		// Re-anchors at the clamped position so the next event measures from where the camera
		// actually is.
		startPositionPre = camera.ScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, position.y));
	}
	
	void OnDrag(DragGesture gesture)
	{
		Hint.DismissHintWindow();

        GameObject obj = gesture.StartSelection;
        // Drags that start on a die leave the camera still.
        if (obj != null && obj.name.StartsWith("dice_"))
        {
            return;
        }

		if (phase != ContinuousGesturePhase.Ended) return;
		
		Vector2 delta = gesture.DeltaMove;
		Vector2 cur = gesture.Position;
		Vector2 prev = cur - delta;
		
		
		Vector3 origin = camera.ScreenToWorldPoint ( new Vector3( cur.x, cur.y, camera.transform.position.y ) );
		Vector3 target = camera.ScreenToWorldPoint ( new Vector3( prev.x, prev.y, camera.transform.position.y ) );
		// This is the finger's movement in world space at the camera's height. The camera moves
		// the opposite way so that the ground follows the finger.
		Vector3 delta3d = origin - target;
		
		Vector3 camPosition = camera.transform.position;
		camPosition += dragSencitive* new Vector3( -delta3d.x, 0, -delta3d.z );
		
		float max_x = wall.wallWidth * (1 - 1/cameraPinchRatio) * 0.5f;
		float max_z = wall.wallDepth * (1 - 1/cameraPinchRatio) * 0.5f;
		camPosition = new Vector3( Mathf.Clamp(camPosition.x, -max_x, max_x), camPosition.y, Mathf.Clamp(camPosition.z , -max_z, max_z) );
		camera.transform.position = camPosition;
	}
}
