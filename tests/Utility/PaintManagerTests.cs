/*
 * Paints one stroke at the screen center onto a quad whose collider name starts with "board", then
 * reads back the render texture and the white and black coverage callbacks.
 */
using UnityEngine;
using UtilityTools;
using Xunit;

// Job 68: mesh painting (PaintManager/PaintBase).
public class PaintManagerTests : UtilityTest
{
    [Fact]
    public void APaintedStrokeShowsInTheTextureAndItsWhiteAndBlackRatios()
    {
        var cam = new GameObject("cam").AddComponent<Camera>();
        cam.transform.position = new Vector3(0, 0, -10);
        var mesh = new Mesh
        {
            vertices = new[] { new Vector3(-1, -1, 0), new Vector3(-1, 1, 0), new Vector3(1, 1, 0), new Vector3(1, -1, 0) },
            uv = new[] { new Vector2(0, 0), new Vector2(0, 1), new Vector2(1, 1), new Vector2(1, 0) },
            triangles = new[] { 0, 1, 2, 0, 2, 3 },
        };
        // The quad spans -1..1 at z 0 facing the camera at z -10, and its UVs cover 0..1, so the
        // screen center hits UV 0.5,0.5.
        new GameObject("board_01").AddComponent<MeshCollider>().sharedMesh = mesh;

        var paint = PaintManager.Instance;
        paint.Init("board", paint.GetMiniTexture(Color.white, 8), Color.black, 64, cam);
        paint.SetBrushScale(4f);
        int hits = 0;
        paint.SetPaintSuccessAction(() => hits++);
        paint.Painting(new Vector2(Screen.width / 2f, Screen.height / 2f));
        Assert.Equal(1, hits);

        float white = -1, black = -1;
        paint.SetWhiteProgressAction(v => white = v);
        paint.SetBlackProgressAction(v => black = v);
        var tex = paint.SaveTexture(paint.GetRenderTexture(), null, true);
        // Pixel index is row*64 + column. The center pixel (32,32) is white and the corner (2,2)
        // is black, and the ratios 0.25 and 0.75 show white covers a quarter of the texture.
        Assert.Equal(Color.white, tex.GetPixels()[32 * 64 + 32]);
        Assert.Equal(Color.black, tex.GetPixels()[2 * 64 + 2]);
        Assert.Equal(0.25f, white, 2);
        Assert.Equal(0.75f, black, 2);
        paint.Destroy();
    }
}
