/*
 * Tints a character's sprite by hero type at startup. Start looks up the hero whose name matches
 * the sprite name in HeroManager and sets one of seven colours for HeroType 1 to 7. An unknown
 * name leaves the sprite untouched; a known hero with any other type keeps its colour.
 */
using UnityEngine;

public class CharacterMask : MonoBehaviour
{
    private UISprite _sprite;

    private void Start()
    {
        this._sprite = (this.GetComponent(typeof(UISprite)) as UISprite);
        HeroVO hero = HeroManager.GetInstance().GetHeroByName(this._sprite.spriteName);
        if (hero != null)
        {
            switch (hero.HeroType)
            {
                case 1:
                    this._sprite.color = new Color(1f, 0.38f, 0.38f, 1f);
                    break;
                case 2:
                    this._sprite.color = new Color(0.38f, 0.38f, 1f, 1f);
                    break;
                case 3:
                    this._sprite.color = new Color(0.2f, 1f, 1f, 1f);
                    break;
                case 4:
                    this._sprite.color = new Color(0f, 0.8f, 0f, 1f);
                    break;
                case 5:
                    this._sprite.color = new Color(1f, 1f, 0.3f, 1f);
                    break;
                case 6:
                    this._sprite.color = new Color(0.5f, 0.5f, 0.5f, 1f);
                    break;
                case 7:
                    this._sprite.color = new Color(0.64f, 0.25f, 1f, 1f);
                    break;
            }
            // Runs for every hero found, whether or not its type set a colour, so NGUI redraws the
            // sprite.
            this._sprite.MarkAsChanged();
        }
    }
}
