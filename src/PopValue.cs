using UnityEngine;

/// <summary>
/// A popup's closed (basePos) and open (targetPos) local positions on a
/// PopupManager.screenWidth x screenHeight screen, for a popup of the given size.
/// </summary>
public class PopValue
{
	public Vector2 basePos;
	public Vector2 targetPos;

	public PopValue(POPSTYLE _style, POPPOSITION _position, Vector2 _scale)
	{
		float halfWidth = PopupManager.screenWidth / 2;
		float halfHeight = PopupManager.screenHeight / 2;

		// Open: against the edge named by the position, or in the middle for CENTER.
		switch (_position)
		{
			case POPPOSITION.TOP:
				targetPos = new Vector2(0, halfHeight - _scale.y / 2);
				break;
			case POPPOSITION.BOTTOM:
				targetPos = new Vector2(0, -(halfHeight - _scale.y / 2));
				break;
			case POPPOSITION.LEFT:
				targetPos = new Vector2(-(halfWidth - _scale.x / 2), 0);
				break;
			case POPPOSITION.RIGHT:
				targetPos = new Vector2(halfWidth - _scale.x / 2, 0);
				break;
			default:
				targetPos = Vector2.zero;
				break;
		}

		switch (_style)
		{
			case POPSTYLE.FADE:
				// A fade only changes alpha, so the popup stays in place.
				basePos = targetPos;
				break;

			case POPSTYLE.SLIDE:
				// Just beyond the edge of its position, so it slides in from that side; a CENTER
				// popup comes up from below.
				switch (_position)
				{
					case POPPOSITION.TOP:
						basePos = new Vector2(targetPos.x, halfHeight + _scale.y / 2);
						break;
					case POPPOSITION.LEFT:
						basePos = new Vector2(-(halfWidth + _scale.x / 2), targetPos.y);
						break;
					case POPPOSITION.RIGHT:
						basePos = new Vector2(halfWidth + _scale.x / 2, targetPos.y);
						break;
					default:
						basePos = new Vector2(targetPos.x, -(halfHeight + _scale.y / 2));
						break;
				}
				break;

			default:
				// Just beside the right edge of the screen.
				basePos = new Vector2(halfWidth + _scale.x / 2, targetPos.y);
				break;
		}
	}
}
