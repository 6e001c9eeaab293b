/*
 * Colours and paints a rocket picture shown in a RawImage. Reset swaps in a coloured sprite from
 * the scene bundle. Draw walks a rect pixel by pixel through a round brush, either copying a shape
 * texture's pixels into texRender or writing them fully transparent, then hands texRender to the
 * material as _RendTex.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 火箭涂鸦脚本
/// </summary>
public class SpaceRocketColorController : MonoBehaviour {
    private string sourcePath = "outerspacescene/outerspacesource";

    private Texture2D texRender;

    void Start () {
    }

    public void Reset(int colorIdx, Shader shader, Texture2D shape)
	{
		// An index of 0 or below keeps the current image; 2 loads rocketColor_02, and 10 loads
		// rocketColor_010.
		if(colorIdx > 0)
		{
            InitTexture(TownSceneNameManager.GetBundleName(), "rocketColor_0" + colorIdx, gameObject);
        }
	}

    public void Draw(Rect rect, int brushScale, Texture2D shape, bool isTrueTexture)
    {
        int minX = (int)rect.xMin;
        int minY = (int)rect.yMin;
        int maxX = minX + (int)rect.width;
        int maxY = minY + (int)rect.height;
        for (int i = minX; i < maxX; i++)
        {
            for (int j = minY; j < maxY; j++)
            {
                // Any coordinate outside texRender ends the call before Apply, so the material is
                // not updated for that stroke.
                if (i < 0 || i > texRender.width || j < 0 || j > texRender.height)
                {
                    return;
                }
                // Keeps pixels inside a circle of radius brushScale / 2 centred that far in from
                // the rect corner. Integer division makes brushScale 9 give radius 4, so offset
                // (0, 4) sums to 16, which is not over 16, and is painted.
                if(Mathf.Pow(i - rect.x - brushScale / 2, 2) + Mathf.Pow(j - rect.y - brushScale / 2, 2) > Mathf.Pow(brushScale / 2, 2))
                {
                    continue;
                }
                Color c = shape.GetPixel(i, j);
                if (isTrueTexture)
                {
                    texRender.SetPixel(i, j, c);
                }
                else
                {
                    // In erase mode only pixels where the shape is visible are written, with alpha
                    // forced to 0.
                    if (c.a != 0)
                    {
                        c.a = 0;
                        texRender.SetPixel(i, j, c);
                    }
                }
            }
        }
        texRender.Apply();
        gameObject.GetComponent<RawImage>().material.SetTexture("_RendTex", texRender);
    }

    private void InitTexture(string abName, string assetName, GameObject go)
    {
        UnitySingleton<ResourceManager>.Instance.LoadSprite(abName, new string[1] { assetName }, (UnityEngine.Object[] objs) =>
        {
            if (objs.Length == 0)
            {
                return;
            }
            Sprite sp = objs[0] as Sprite;
            if (sp == null)
            {
                return;
            }
            if(this == null)
            {
                return;
            }
            go.GetComponent<RawImage>().texture = sp.texture;
            go.GetComponent<RawImage>().SetNativeSize();
        });
    }
}
