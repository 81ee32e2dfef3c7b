/*
 * Diagnostic run on Start: collects every UISprite below this object, logs each whose atlas name
 * is outside a fixed set of four, and reports the count of such sprites as an error log.
 */
using UnityEngine;

public class UIFounder : MonoBehaviour
{
    // Use this for initialization
	void Start ()
    {
        // Passing true also includes inactive children.
        UISprite[] _sprites = transform.GetComponentsInChildren<UISprite>(true);

        Debug.Log(_sprites.Length);

        int _cnt = 0;

        foreach (UISprite _sprite in _sprites)
        {
            if (_sprite.atlas.name != "AnipangIOS" && _sprite.atlas.name != "FacebookSide" &&
                _sprite.atlas.name != "GuildUIIOS" && _sprite.atlas.name != "GuideIOS")
            {
                Debug.Log(_sprite.atlas.name + " : " + _sprite.gameObject.name);
                _cnt++;
            }

            if (!_sprite)
            {
                Debug.LogError(_sprite.gameObject.name);
            }
        }

        Debug.LogError(_cnt);
    }

    // Update is called once per frame
	void Update ()
    {
	}
}
