/*
 * Shows one icon for each spare life. Refresh runs on every enable, sizes the RawImage to live − 1
 * texture widths (clamped to 0–99) and sets the uvRect width to live − 1 so the texture tiles
 * across it; live 3 gives two icons.
 */
using UnityEngine;
using UnityEngine.UI;

public class IconPlayerRemain : MonoBehaviour {

    RawImage iconImage;

	public void Awake () {
        iconImage = transform.GetComponent<RawImage>();
	}

    public void OnEnable () {
        Refresh();
    }

    public void Refresh() {
        iconImage.rectTransform.sizeDelta = new Vector2(iconImage.texture.width * Mathf.Clamp(DataManager.instance.live - 1, 0, 99), iconImage.texture.height);
        iconImage.uvRect = new Rect(iconImage.uvRect.x, iconImage.uvRect.y, DataManager.instance.live - 1, 1);
    }

    public void OnDisable()
    {
        iconImage.enabled = true;
    }
}
