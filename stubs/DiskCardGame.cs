// Stand-in for the card game's classes: only what the plugin calls.
using UnityEngine;
using TMPro;

namespace GBC
{
    public static class ScriptDefines
    {
        public static bool DEBUG_KEYS_ENABLED;
    }
}

namespace DiskCardGame
{
    public enum CardTemple
    {
        Nature, Undead, Tech, Wizard
    }

    public class CardInfo
    {
        public CardTemple temple;
        public string description;
    }

    public class CardRenderInfo
    {
        public CardInfo baseInfo;
        public Texture baseTextureOverride;
    }

    public class Card : MonoBehaviour
    {
        public int interactableIconUpdates;

        public virtual void UpdateInteractableIcons()
        {
            interactableIconUpdates++;
        }
    }

    public class PlayableCard : Card
    {
    }

    public class CardAbilityIcons
    {
        public GameObject[] defaultIconGroups;
    }

    public class CardDisplayer3D : MonoBehaviour
    {
        public TextMeshPro healthText;
        public TextMeshPro attackText;
        public TextMeshPro nameText;
        public Vector2 defaultHealthTextPos;
        public Vector2 defaultPortraitPos;
        public Vector2 defaultPortraitScale;
        public CardAbilityIcons AbilityIcons = new CardAbilityIcons();
        public Sprite[] costTextures = new Sprite[5];
        public Sprite[] boneCostTextures;
        public Sprite[] energyCostTextures;
        public Sprite[] gemCostTextures;
        public CardInfo info;
        public GameObject instantiatedPortraitObj;
        public SpriteRenderer costRenderer;

        /// <summary>
        /// Only keeps the base info, while the game's own DisplayInfo also fills in the card's
        /// text, art and costs.
        /// </summary>
        public virtual void DisplayInfo(CardRenderInfo renderInfo, PlayableCard playableCard)
        {
            info = renderInfo.baseInfo;
        }
    }
}
