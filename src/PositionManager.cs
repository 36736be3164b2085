/*
 * Places this object's local position from an anchor offset that is relative to a chosen screen
 * corner, edge or centre and to a chosen point on the texture. Layout is authored against a
 * bgWidth by bgHeight reference. In the editor, OnDrawGizmos works in those reference pixels and
 * either follows the anchor fields or, when dragging is allowed, rebuilds them from the transform.
 * In play, Start scales sizes by the screen-to-reference height ratio, then converts back into
 * reference units.
 */
using UnityEngine;

public class PositionManager : MonoBehaviour
{

	#region Inspector Settable Fields
	public enum ScreenAnchor
	{UPPER_LEFT, UPPER_CENTER, UPPER_RIGHT, MIDDLE_LEFT, MIDDLE_CENTER, MIDDLE_RIGHT, BOTTOM_LEFT, BOTTOM_CENTER, BOTTOM_RIGHT};
	public ScreenAnchor screenAnchor = ScreenAnchor.MIDDLE_CENTER; // screen
	/// <summary>
	/// Reference resolution that the layout is designed in; only bgHeight drives the runtime scale.
	/// </summary>
	public float bgWidth = 1280, bgHeight = 720;
	public enum Anchor
	{UPPER_LEFT, UPPER_CENTER, UPPER_RIGHT, MIDDLE_LEFT, MIDDLE_CENTER, MIDDLE_RIGHT, BOTTOM_LEFT, BOTTOM_CENTER, BOTTOM_RIGHT};
	public Anchor anchor = Anchor.MIDDLE_CENTER; // texture
	/// <summary>
	/// Texture size in reference pixels. Start multiplies these fields in place, so they no longer
	/// hold reference values after the first Start.
	/// </summary>
	public float textureWidth, textureHeight;

	/// <summary>
	/// When set, Start ignores anchorPositionInPixel and builds the offset from the percentages of
	/// the real screen size, for example 0.25 of 1920 = 480.
	/// </summary>
	public bool usePercentage;
	public Vector2 anchorPositionInPercentage = Vector2.zero;
	public Vector2 anchorPositionInPixel = Vector2.zero;
	#endregion

	#region Fields
	/// <summary>
	/// Written only by OnDrawGizmos; Start computes its own local copy.
	/// </summary>
	public Vector2 currentPosition;
	/// <summary>
	/// Read from the screen in Start; the editor gizmo overwrites these with bgWidth and bgHeight.
	/// </summary>
	private float screenWidth, screenHeight;
	public bool allowTransformDrag; // it would be buggy if dragging is possible


	/// <summary>
	/// Actual screen height divided by bgHeight, for example 1080 / 720 = 1.5. It is set only in
	/// Start and is zero before Start runs.
	/// </summary>
	private float screenRatio;
	#endregion

	#region Initialization
	void Start()
	{
		screenWidth = Screen.width;
		screenHeight = Screen.height;
		// Only height is compared, so on a screen with a different aspect ratio the horizontal
		// offsets from screen edges do not match the reference width.
		screenRatio = screenHeight/bgHeight;
		textureWidth *= screenRatio;
		textureHeight *= screenRatio;
		if(usePercentage)
		{
			anchorPositionInPixel = new Vector2(screenWidth*(anchorPositionInPercentage.x), screenHeight*(anchorPositionInPercentage.y));
		}
		else
		{
			// A pixel offset authored against the reference is scaled to real pixels, for example
			// (30,0) * 1.5 = (45,0).
			anchorPositionInPixel *= screenRatio;
		}
		// This local hides the public field, so the field keeps its previous value after Start.
		Vector2 currentPosition = CoordinateTransformAnchor2Current(anchorPositionInPixel);
		transform.localPosition = new Vector3(currentPosition.x, currentPosition.y, transform.localPosition.z);
		Debug.Log(anchorPositionInPixel.ToString() + " + " + currentPosition.ToString());
	}
	#endregion

	#region Editor Loop
	/// <summary>
	/// Runs in the editor while gizmos are drawn. It keeps the transform and the anchor fields
	/// consistent, and it recomputes the percentages from the pixel offset on each pass.
	/// </summary>
	void OnDrawGizmos()
	{
		// in gameplay, it'd be better to move setting position calculation function (Update() >>>>>>> OnDrawGizmos())
		screenWidth = bgWidth;
		screenHeight = bgHeight;
		if(allowTransformDrag)
		{
			// allow Drag
			currentPosition = transform.localPosition;
			// With dragging allowed, the transform is the source and the anchor pixel offset is
			// derived from it. Otherwise the anchor offset is the source and the transform is
			// moved to match.
			anchorPositionInPixel = CoordinateTransformCurrent2Anchor(currentPosition);
		}
		else 
		{
			// not allow Drag
			currentPosition = CoordinateTransformAnchor2Current(anchorPositionInPixel);
		}
		transform.localPosition = new Vector3(currentPosition.x, currentPosition.y, transform.localPosition.z);
		// Percentages are measured against the reference size, for example 320 / 1280 = 0.25.
		anchorPositionInPercentage = new Vector2(anchorPositionInPixel.x/screenWidth, anchorPositionInPixel.y/screenHeight);
	}
	#endregion

	#region Internal Logic
	/// <summary>
	/// Adds the screen-anchor offset from the centre, then the half-size texture offset, so the
	/// texture's anchor point lands on the target. Example with ratio 1.5, screen 1920 wide, both
	/// anchors MIDDLE_LEFT, offset (45,0) and texture width 300: 45 - 960 + 150 = -765, and -765 /
	/// 1.5 = -510, the same as -640 + 30 + 100 in reference units.
	/// </summary>
	private Vector2 CoordinateTransformAnchor2Current(Vector2 anchorPosition)
	{
		Vector2 temp = anchorPosition;
		// screen anchor
		switch(screenAnchor)
		{
		case ScreenAnchor.UPPER_LEFT:
			temp = new Vector2(temp.x - screenWidth*0.5f, temp.y + screenHeight*0.5f);
			break;
		case ScreenAnchor.UPPER_CENTER:
			temp = new Vector2(temp.x, temp.y + screenHeight*0.5f);
			break;
		case ScreenAnchor.UPPER_RIGHT:
			temp = new Vector2(temp.x + screenWidth*0.5f, temp.y + screenHeight*0.5f);
			break;
		case ScreenAnchor.MIDDLE_LEFT:
			temp = new Vector2(temp.x - screenWidth*0.5f, temp.y);
			break;
		case ScreenAnchor.MIDDLE_CENTER:
			temp = new Vector2(temp.x, temp.y);
			break;
		case ScreenAnchor.MIDDLE_RIGHT:
			temp = new Vector2(temp.x + screenWidth*0.5f, temp.y);
			break;
		case ScreenAnchor.BOTTOM_LEFT:
			temp = new Vector2(temp.x - screenWidth*0.5f, temp.y - screenHeight*0.5f);
			break;
		case ScreenAnchor.BOTTOM_CENTER:
			temp = new Vector2(temp.x, temp.y - screenHeight*0.5f);
			break;
		case ScreenAnchor.BOTTOM_RIGHT:
			temp = new Vector2(temp.x + screenWidth*0.5f, temp.y - screenHeight*0.5f);
			break;
		}
		// texture anchor
		switch(anchor)
		{
		case Anchor.UPPER_LEFT:
			temp = new Vector2(temp.x + textureWidth*0.5f, temp.y - textureHeight*0.5f);
			break;
		case Anchor.UPPER_CENTER:
			temp = new Vector2(temp.x, temp.y - textureHeight*0.5f);
			break;
		case Anchor.UPPER_RIGHT:
			temp = new Vector2(temp.x - textureWidth*0.5f, temp.y - textureHeight*0.5f);
			break;
		case Anchor.MIDDLE_LEFT:
			temp = new Vector2(temp.x + textureWidth*0.5f, temp.y);
			break;
		case Anchor.MIDDLE_CENTER:
			temp = new Vector2(temp.x, temp.y);
			break;
		case Anchor.MIDDLE_RIGHT:
			temp = new Vector2(temp.x - textureWidth*0.5f, temp.y);
			break;
		case Anchor.BOTTOM_LEFT:
			temp = new Vector2(temp.x + textureWidth*0.5f, temp.y + textureHeight*0.5f);
			break;
		case Anchor.BOTTOM_CENTER:
			temp = new Vector2(temp.x, temp.y + textureHeight*0.5f);
			break;
		case Anchor.BOTTOM_RIGHT:
			temp = new Vector2(temp.x - textureWidth*0.5f, temp.y + textureHeight*0.5f);
			break;
		}
		
		// In the editor, values are already in reference pixels. In play they are real pixels and
		// are divided back into reference units.
		if(!Application.isPlaying)
		{
			return temp;
		}
		else {
			return temp/screenRatio;
		}
	}
	
	/// <summary>
	/// Applies the offsets of CoordinateTransformAnchor2Current with opposite signs. The missing
	/// MIDDLE_CENTER cases leave the value unchanged, as the explicit ones there do. With play mode
	/// off, the two methods are exact inverses.
	/// </summary>
	private Vector2 CoordinateTransformCurrent2Anchor(Vector2 currentPosition)
	{
		Vector2 temp = currentPosition;
		// screen anchor
		switch(screenAnchor)
		{
		case ScreenAnchor.UPPER_LEFT:
			temp = new Vector2(temp.x + screenWidth*0.5f, temp.y - screenHeight*0.5f);
			break;
		case ScreenAnchor.UPPER_CENTER:
			temp = new Vector2(temp.x, temp.y - screenHeight*0.5f);
			break;
		case ScreenAnchor.UPPER_RIGHT:
			temp = new Vector2(temp.x - screenWidth*0.5f, temp.y - screenHeight*0.5f);
			break;
		case ScreenAnchor.MIDDLE_LEFT:
			temp = new Vector2(temp.x + screenWidth*0.5f, temp.y);
			break;
		case ScreenAnchor.MIDDLE_RIGHT:
			temp = new Vector2(temp.x - screenWidth*0.5f, temp.y);
			break;
		case ScreenAnchor.BOTTOM_LEFT:
			temp = new Vector2(temp.x + screenWidth*0.5f, temp.y + screenHeight*0.5f);
			break;
		case ScreenAnchor.BOTTOM_CENTER:
			temp = new Vector2(temp.x, temp.y + screenHeight*0.5f);
			break;
		case ScreenAnchor.BOTTOM_RIGHT:
			temp = new Vector2(temp.x - screenWidth*0.5f, temp.y + screenHeight*0.5f);
			break;
		}
		// texture anchor
		switch(anchor)
		{
		case Anchor.UPPER_LEFT:
			temp = new Vector2(temp.x - textureWidth*0.5f, temp.y + textureHeight*0.5f);
			break;
		case Anchor.UPPER_CENTER:
			temp = new Vector2(temp.x, temp.y + textureHeight*0.5f);
			break;
		case Anchor.UPPER_RIGHT:
			temp = new Vector2(temp.x + textureWidth*0.5f, temp.y + textureHeight*0.5f);
			break;
		case Anchor.MIDDLE_LEFT:
			temp = new Vector2(temp.x - textureWidth*0.5f, temp.y);
			break;
		case Anchor.MIDDLE_RIGHT:
			temp = new Vector2(temp.x + textureWidth*0.5f, temp.y);
			break;
		case Anchor.BOTTOM_LEFT:
			temp = new Vector2(temp.x - textureWidth*0.5f, temp.y - textureHeight*0.5f);
			break;
		case Anchor.BOTTOM_CENTER:
			temp = new Vector2(temp.x, temp.y - textureHeight*0.5f);
			break;
		case Anchor.BOTTOM_RIGHT:
			temp = new Vector2(temp.x + textureWidth*0.5f, temp.y - textureHeight*0.5f);
			break;
		}
		// Like the forward method, it divides by screenRatio in play mode, so in play the two
		// methods are not inverses.
		if(!Application.isPlaying)
		{
			return temp;
		}
		else {
			return temp/screenRatio;
		}
	}
	
	#endregion
}
