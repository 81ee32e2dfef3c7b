/*
 * Shows or hides an item sprite in one equip slot and records whether the slot is occupied, so
 * callers can scan `_State` to find the first free slot.
 */
using UnityEngine;

public class EquipItemSlot : MonoBehaviour
{
    private bool mState = false;
    private UISprite mSprite;

    /// <summary>
    /// The UISprite is fetched lazily on first use by either method and cached.
    /// </summary>
    public void OnSlot(string spriteName)
    {
        if (mSprite == null)
        {
            mSprite = GetComponent<UISprite>();
        }
        mState = true;
        mSprite.enabled = true;
        mSprite.spriteName = spriteName;
    }

    public void OffSlot()
    {
        if (mSprite == null)
        {
            mSprite = GetComponent<UISprite>();
        }
        mState = false;
        mSprite.enabled = false;
    }

    public bool _State { get { return mState; } }
}
