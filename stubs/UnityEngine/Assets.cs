// Stand-in for the Unity engine's art and sound assets: plain objects that keep their state.
namespace UnityEngine
{
    public class Texture2D : Object
    {
        public int width = 64;
        public int height = 64;
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture = new Texture2D();
        public Rect rect { get { return new Rect(0, 0, texture.width, texture.height); } }

        /// <summary>Stand-in only: a blank sprite of the given name.</summary>
        public static Sprite Blank(string name) { return new Sprite { name = name }; }
    }

    public enum FontStyle { Normal, Bold }

    public struct CharacterInfo
    {
        public int advance;
    }

    /// <summary>A font with plain widths: every character advances half the size, a wide (CJK)
    /// character the whole size; bold adds a tenth.</summary>
    public sealed class Font : Object
    {
        public void RequestCharactersInTexture(string characters, int size, FontStyle style) { }

        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size, FontStyle style)
        {
            float w = ch >= 0x2E80 ? size : size * 0.5f;
            if (style == FontStyle.Bold) w *= 1.1f;
            info = new CharacterInfo { advance = Mathf.RoundToInt(w) };
            return true;
        }
    }

    public sealed class AudioClip : Object
    {
        public float length = 1f;
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture2D mainTexture;
        public Material() { }
        public Material(Material source) { color = source.color; mainTexture = source.mainTexture; }
        public bool HasProperty(string name) { return name == "_Color" || name == "_MainTex"; }
    }
}
