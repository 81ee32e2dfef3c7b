using UnityEngine;

/// <summary>
/// The two-button message with an image; the image is part of the panel's own objects.
/// </summary>
public class TwoButtonImageMessagePanel : TwoButtonMessagePanel { }
