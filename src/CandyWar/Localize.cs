/*
 * Applies a localized term to this object's Text or Image once at Awake, then removes itself. Text
 * and font terms go to a Text; a sprite term goes to an Image, which is then resized to the
 * sprite. A missing term or component leaves the object unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CandyWar
{

    public class Localize : MonoBehaviour
    {
        public string key;

        void Awake()
        {
            TermData data = LocalizationManager.instance.GetTerm(key);
            if (data != null)
            {
                ChangeTermData(data);
            }

            // Removed even when no term is found, so localization runs only once per object.
            Destroy(this);
        }

        void ChangeTermData(TermData data)
        {
            switch (data.termType)
            {
                case TermType.Text:
                    ChangeText(data);
                    break;
                case TermType.Sprite:
                    ChangeSprite(data);
                    break;
                case TermType.Font:
                    ChangeFont(data);
                    break;
            }
        }

        void ChangeText(TermData data)
        {
            Text text = GetComponent<Text>();
            if (text == null)
            {
                return;
            }
            
            text.text = data.text;
        }

        void ChangeSprite(TermData data)
        {
            Image image = GetComponent<Image>();
            if (image == null)
            {
                return;
            }
            image.sprite = data.sprite;
            image.SetNativeSize();
        }

        void ChangeFont(TermData data)
        {
            Text text = GetComponent<Text>();
            if (text == null)
            {
                return;
            }
            text.font = data.font;
        }
    }
}
