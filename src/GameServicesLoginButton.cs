/*
 * Applies the Google styling at Start: the green button sprite, the Google icon, and the Google
 * glow and text colours. It has no click handling of its own.
 */
using UnityEngine;

using UnityEngine.UI;

public class GameServicesLoginButton : MonoBehaviour 
{
	public Sprite greenSprite;
	public Sprite whiteSprite;

	public Sprite appleSprite;
	public Sprite googleSprite;

	public Color iosTextColor;
	public Color googleTextColor;

	public Color iosGlowColor;
	public Color googleGlowColor;

	public Image buttonRenderer;
	public Image iconRenderer;
	public Text textRenderer;
	public Image glowRenderer;

	void Start()
	{
		buttonRenderer.sprite = greenSprite;
		iconRenderer.sprite = googleSprite;
		glowRenderer.color = googleGlowColor;

		textRenderer.color = googleTextColor;
	}
}
