// The start: does the BepInEx loader's and the game's part.
using System;
using System.IO;
using System.Linq;
using DiskCardGame;
using TMPro;
using UnityEngine;
using pixelprofiligatecarddesign;

namespace example
{
    public class Program
    {
        /// <summary>
        /// AddComponent calls any Awake the plugin class declares, so the plugin's setup is done
        /// before it is returned.
        /// </summary>
        public static CardDesignPlugin StartPlugin()
        {
            return new GameObject("BepInEx_Manager").AddComponent<CardDesignPlugin>();
        }

        /// <summary>
        /// Each call makes a fresh displayer whose parts are new, childless objects at the zero
        /// position, so nothing from one card carries into the next.
        /// </summary>
        public static CardDisplayer3D BuildDisplayer()
        {
            CardDisplayer3D displayer = new GameObject("Card").AddComponent<CardDisplayer3D>();
            displayer.healthText = new GameObject("Health").AddComponent<TextMeshPro>();
            displayer.attackText = new GameObject("Attack").AddComponent<TextMeshPro>();
            displayer.nameText = new GameObject("Name").AddComponent<TextMeshPro>();
            displayer.AbilityIcons.defaultIconGroups = new[] { new GameObject("Icons") };
            displayer.instantiatedPortraitObj = new GameObject("Portrait");
            displayer.costRenderer = new GameObject("Cost").AddComponent<SpriteRenderer>();
            return displayer;
        }

        public static CardRenderInfo Show(CardDisplayer3D displayer, PlayableCard card, string templeAndDescription)
        {
            // Splitting at the first colon only keeps later colons in the description, so
            // "Tech:Zaps a foe. Then rests." gives "Tech" and "Zaps a foe. Then rests."; with no
            // colon parts[1] throws, and Enum.Parse throws on a temple that is not one of the
            // four.
            string[] parts = templeAndDescription.Split(':', 2);
            CardRenderInfo renderInfo = new CardRenderInfo { baseInfo = new CardInfo { temple = Enum.Parse<CardTemple>(parts[0]), description = parts[1] } };
            displayer.DisplayInfo(renderInfo, card);
            return renderInfo;
        }

        public static string ArtName(Texture texture)
        {
            // Names a texture by the first PNG beside the plugin dll whose bytes equal its
            // content, which works because LoadImage here keeps the file bytes as they are; First
            // throws when no file matches.
            return Path.GetFileNameWithoutExtension(Directory.GetFiles(Path.GetDirectoryName(CardDesignPlugin.dllPath), "*.png").First(file => File.ReadAllBytes(file).SequenceEqual(texture.content)));
        }

        public static void Main(string[] args)
        {
            Console.WriteLine($"{StartPlugin()} started from {CardDesignPlugin.dllPath}");
            // One card serves every argument, while each argument gets its own displayer.
            PlayableCard card = new GameObject("Card").AddComponent<PlayableCard>();
            foreach (string arg in args)
            {
                CardDisplayer3D displayer = BuildDisplayer();
                string back = ArtName(Show(displayer, card, arg).baseTextureOverride);
                Transform line = displayer.healthText.transform.Find("DESCRIPTION");
                // Counts non-null sprites in the four cost arrays through Object's bool
                // conversion; with the arrays the tests expect that is 4 + 10 + 6 + 3 = 23.
                int sprites = new[] { displayer.costTextures, displayer.boneCostTextures, displayer.energyCostTextures, displayer.gemCostTextures }.Sum(set => set.Count(sprite => sprite));
                Console.WriteLine($"{arg}\n  {sprites} cost sprites, back {back}, \"{line.gameObject.GetComponent<TextMeshPro>().text}\", portrait y {displayer.instantiatedPortraitObj.transform.localPosition.y}, cost y {displayer.costRenderer.transform.localPosition.y}");
            }
            card.UpdateInteractableIcons();
            Texture2D readable = CardDesignPlugin.MakeReadable(CardDesignPlugin.LoadTexture("cost_1blood"));
            Console.WriteLine($"UpdateInteractableIcons ran {card.interactableIconUpdates} time(s); MakeReadable gave a new {readable.filterMode} {ArtName(readable)} texture");
        }
    }
}
