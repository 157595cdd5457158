using UnityEngine;

/// <summary>
/// Shared UI helpers.
/// </summary>
public class ComFunction {
	public static ComFunction self = new ComFunction();

	/// <summary>
	/// The first count sprites get on, the rest off; pixelPerfect resizes them (stars).
	/// </summary>
	public void ChangeImgName(UISprite[] sprites, int count, string on, string off, bool pixelPerfect) {
		for (int i = 0; i < sprites.Length; i++) {
			sprites[i].spriteName = i < count ? on : off;
			if (pixelPerfect)
				sprites[i].MakePixelPerfect();
		}
	}
}
