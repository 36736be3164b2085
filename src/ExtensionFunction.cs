/*
 * Extension methods for an NGUI button and everything under it. Two of them grey out or restore
 * the button along with every sprite, label and nested button inside it. The other two hide or
 * show all of these along with their box colliders, so a hidden button neither draws nor takes
 * clicks.
 */
using UnityEngine;

public static class ExtensionFunction 
{
	//버튼클릭이벤드 비활성화
	public static void DisableButtonSprite(this UIButton button)
	{
		button.defaultColor = new Color(1f, 1f, 1f, 1f);
		button.disabledColor = new Color(0.5f, 0.5f, 0.5f, 1f);
		// The true argument asks NGUI to apply the colour at once, before isEnabled changes.
		button.UpdateColor(true);
		button.isEnabled = false;
		
		// GetComponentsInChildren also returns components on the button's own object, so the
		// button itself is included in these loops.
		foreach(UISprite eachSprite in button.GetComponentsInChildren<UISprite>())
		{
			eachSprite.color = new Color(0.5f, 0.5f, 0.5f, 1f);
		}
		
		foreach(UIButton eachButton in button.GetComponentsInChildren<UIButton>())
		{
			UIButtonColor eachButtonColor = eachButton as UIButtonColor;
			eachButtonColor.disabledColor = new Color(0.5f, 0.5f, 0.5f, 1f);
			eachButtonColor.isEnabled = false;
		}
		
		foreach(UILabel eachLabel in button.GetComponentsInChildren<UILabel>())
		{
			eachLabel.color = new Color(0.5f, 0.5f, 0.5f, 1f);
		}
	}
	
	//버튼클릭이벤드 활성화
	public static void EnableButtonSprite(this UIButton button)
	{
		button.defaultColor = new Color(1f, 1f, 1f, 1f);
		// The disabled colour goes back to white, so a button that is later disabled some other
		// way does not turn grey.
		button.disabledColor = new Color(1f, 1f, 1f, 1f);
		
		button.UpdateColor(true);
		button.isEnabled = true;
		
		foreach(UISprite eachSprite in button.GetComponentsInChildren<UISprite>())
		{
			eachSprite.color = new Color(1f, 1f, 1f, 1f);
		}
		
		foreach(UIButton eachButton in button.GetComponentsInChildren<UIButton>())
		{
			UIButtonColor eachButtonColor = eachButton as UIButtonColor;
			eachButtonColor.disabledColor = new Color(1f, 1f, 1f, 1f);
			eachButtonColor.isEnabled = true;
			eachButton.enabled = true;
		}
		
		foreach(UILabel eachLabel in button.GetComponentsInChildren<UILabel>())
		{
			eachLabel.color = new Color(1f, 1f, 1f, 1f);
		}
	}
	
	//버튼활성화
	public static void VisibleOnButtonSprite(this UIButton button)
	{
		foreach(UISprite eachSprite in button.GetComponentsInChildren<UISprite>())
		{
			eachSprite.enabled = true;
		}
		
		foreach(UIButton eachButton in button.GetComponentsInChildren<UIButton>())
		{
			eachButton.enabled = true;
		}
		
		foreach(UILabel eachLabel in button.GetComponentsInChildren<UILabel>())
		{
			eachLabel.enabled = true;
		}
		
		// Turning colliders back on restores hit detection; VisibleOffButtonSprite turns them off
		// so the hidden button ignores touches.
		foreach(BoxCollider eachBoxCollider in button.GetComponentsInChildren<BoxCollider>())
		{
			eachBoxCollider.enabled = true;
		}
	}
	
	//버튼비활성화
	public static void VisibleOffButtonSprite(this UIButton button)
	{
		foreach(UISprite eachSprite in button.GetComponentsInChildren<UISprite>())
		{
			eachSprite.enabled = false;
		}
		
		foreach(UIButton eachButton in button.GetComponentsInChildren<UIButton>())
		{
			eachButton.enabled = false;
		}
		
		foreach(UILabel eachLabel in button.GetComponentsInChildren<UILabel>())
		{
			eachLabel.enabled = false;
		}
		
		foreach(BoxCollider eachBoxCollider in button.GetComponentsInChildren<BoxCollider>())
		{
			eachBoxCollider.enabled = false;
		}
	}
}
