/*
 * Sets the tk2d camera anchor's pixel offset to anchorOffset in Awake when IsIphoneX is true. The
 * getter returns false, so the offset is left unchanged.
 */
using UnityEngine;

public class IphoneXAnchorOffset : MonoBehaviour
{

	[SerializeField]
	private tk2dCameraAnchor anchor;

	[SerializeField]
	private Vector2 anchorOffset = Vector2.zero;

	public static bool IsIphoneX
	{
		get
		{
			return false;
		}
	}

	// Methods

	private void Awake()
	{
		
		 if (IsIphoneX)
		 {
			anchor.AnchorOffsetPixels = anchorOffset;
		}
		
	}
}
