/*
 * Holds the first Image and the first Text found under this object on Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIImageText : MonoBehaviour {
	private Image image;
	private Text text;

	public Image UIImage {
		get {
			return image;
		}
	}

	public Text UIText {
		get {
			return text;
		}
	}
	
	private void Awake() {
		// GetComponentInChildren checks this object before its children, so an Image on the root
		// itself wins.
		image = GetComponentInChildren<Image>();
		text = GetComponentInChildren<Text>();
	}
}
