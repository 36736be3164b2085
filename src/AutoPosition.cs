/*
 * Sizes and places the left, right, top and bottom transforms, the floor and the cell around the
 * area the camera sees, all from one world point computed once in Start. That point is the
 * screen's far corner, scaled by the shared static screenRatio and projected at the camera's y as
 * depth; its x and z are half the visible width and depth. Every scale is then multiplied by
 * scaling.
 */
using UnityEngine;

public class AutoPosition : MonoBehaviour
{
	public Camera _camera ;
	
	public Transform left ;
	public Transform right ;
	public Transform top ;
	public Transform bottom ;
	
	public Transform floor ;
	public Transform cell ;
	
	public float height=5;
	
	public static float screenRatio=1 ;
	
	public float scaling =1 ;
	
	public float topMargin;
	public float bottomMargin;
	public float leftMargin;
	public float rightMargin;
	
	// Use this for initialization
	void Start () 
	{
		// The z argument of ScreenToWorldPoint is the distance from the camera, here its y
		// position; e.g. a corner at (8, 0, 5) gives side walls 10 deep and top/bottom walls 16
		// wide.
		Vector3 screenCornor = _camera.ScreenToWorldPoint(new Vector3(screenRatio * Screen.width, screenRatio * Screen.height, _camera.transform.position.y)) ;
		
			left.localRotation = Quaternion.AngleAxis(-90, Vector3.forward) ;
		// Scale x is height because the roll about forward turns local x vertical; z spans the
		// full depth 2*|corner.z|.
		left.localScale = scaling * new Vector3(height, 1, Mathf.Abs(screenCornor.z * 2)) ;
		// Centred at height/2, so a wall height units tall spans y = 0 to y = height.
		left.localPosition = new Vector3(-screenCornor.x, height/2 , 0f) ;
		
			right.localRotation = Quaternion.AngleAxis(90, Vector3.forward) ;
		right.localScale = scaling * new Vector3(height, 1, Mathf.Abs(screenCornor.z * 2)) ;
		right.localPosition = new Vector3(screenCornor.x, height/2, 0f) ;
		
			top.localRotation = Quaternion.AngleAxis(-90, Vector3.right) ;
		top.localScale = scaling * new Vector3(Mathf.Abs(screenCornor.x * 2), 1, height) ;
		top.localPosition = new Vector3(0f, height/2, screenCornor.z) ;
		
			bottom.localRotation = Quaternion.AngleAxis(90, Vector3.right) ;
		bottom.localScale = scaling * new Vector3(Mathf.Abs(screenCornor.x * 2), 1, height) ;
		bottom.localPosition = new Vector3(0f, height/2, -screenCornor.z) ;
		
		// The floor is twice the visible extent in x and z, so it reaches past the walls'
		// footprint.
		floor.localScale = 2 * scaling * new Vector3(Mathf.Abs(screenCornor.x * 2), 0.5f, Mathf.Abs(screenCornor.z * 2)) ;
		floor.localPosition = Vector3.zero ;
		
		cell.localRotation = Quaternion.AngleAxis(180, Vector3.forward) ;
		cell.localScale = scaling * new Vector3(Mathf.Abs(screenCornor.x * 2), 1, Mathf.Abs(screenCornor.z * 2)) ;
		// Sits at the top of the walls, and the 180° turn about forward flips it so its up side
		// faces down.
		cell.localPosition = new Vector3(0f, height, 0f) ;
	}
}
