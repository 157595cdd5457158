using UnityEngine;

/// <summary>
/// Frame sheet on the renderer's texture (columns x rows, frame 0 top left); updateTiling shows
/// one frame, e.g. the digit of a bomb countdown.
/// </summary>
public class AnimateTexture : MonoBehaviour
{
    public int columns = 1;
    public int rows = 1;

    public void updateTiling(int index)
    {
        if (renderer == null || columns < 1 || rows < 1)
            return;
        int frameCount = columns * rows;
        index = ((index % frameCount) + frameCount) % frameCount;
        Vector2 size = new Vector2(1f / columns, 1f / rows);
        renderer.material.mainTextureScale = size;
        renderer.material.mainTextureOffset = new Vector2(index % columns * size.x, 1f - (index / columns + 1) * size.y);
    }
}
