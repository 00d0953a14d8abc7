/*
 * Extends the layer button with one extra public Image reference and adds no logic of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICheckBoxWithSubImage : UILayerButton {
	public Image audioOffImage;
}
