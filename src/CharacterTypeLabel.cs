/*
 * Sets a label to the localized name of a hero type once at startup, reading the hero from the
 * sprite name of the CharacterSprite sibling. HeroType 1 to 7 map to LangManager string ids, and
 * any other type hides the label by scaling it to zero. Start ends by setting alpha to 0, so the
 * label stays invisible until other code raises it.
 */
using UnityEngine;

public class CharacterTypeLabel : MonoBehaviour
{
    private UILabel _label;

    private void Start()
    {
        this._label = (this.GetComponent(typeof(UILabel)) as UILabel);
        // Requires a sibling named CharacterSprite under the same parent; without it, Start
        // throws.
        UISprite characterSprite = base.transform.parent.FindChild("CharacterSprite").GetComponent(typeof(UISprite)) as UISprite;
        HeroVO hero = HeroManager.GetInstance().GetHeroByName(characterSprite.spriteName);
        if (hero != null)
        {
            switch (hero.HeroType)
            {
                case 1:
                    this._label.text = LangManager.GetInstance().GetString(0x1a);
                    break;
                case 2:
                    this._label.text = LangManager.GetInstance().GetString(0x19);
                    break;
                case 3:
                    this._label.text = LangManager.GetInstance().GetString(0x17);
                    break;
                case 4:
                    this._label.text = LangManager.GetInstance().GetString(0x18);
                    break;
                case 5:
                    this._label.text = LangManager.GetInstance().GetString(0x1b);
                    break;
                case 6:
                    this._label.text = LangManager.GetInstance().GetString(0x1c);
                    break;
                case 7:
                    this._label.text = LangManager.GetInstance().GetString(0x1d);
                    break;
                default:
                    this._label.transform.localScale = new Vector3(0f, 0f, 0f);
                    break;
            }
        }
        this._label.alpha = 0f;
    }
}
