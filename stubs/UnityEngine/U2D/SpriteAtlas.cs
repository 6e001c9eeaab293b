// Stand-in for Unity: UnityEngine.U2D.SpriteAtlas. Its sprites are StandIn.Assets entries or blank placeholders.
namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        public Sprite GetSprite(string n) => (Sprite)AssetBundle.Find(n, typeof(Sprite));
    }
}
