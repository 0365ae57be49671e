/*
 * Runs xUnit checks against the card-design plugin, which is started once in the static
 * constructor and shared by every test, so the Harmony patches and static fields it sets hold for
 * the whole run. Most tests build a displayer and show a card through Program's helpers, then read
 * back the chosen back art, the cost sprite arrays, the added description text and the moved
 * positions. The rest call the plugin's texture helpers directly and identify images by matching
 * their bytes against the PNG files beside the dll.
 */
using System;
using System.Linq;
using DiskCardGame;
using GBC;
using HarmonyLib;
using TMPro;
using UnityEngine;
using Xunit;
using example;
using pixelprofiligatecarddesign;

namespace tests
{
    public class PluginTests
    {
        static readonly CardDesignPlugin Plugin;

        static PluginTests()
        {
            Plugin = Program.StartPlugin();
        }

        static string Named(Sprite[] sprites)
        {
            // A null slot shows as "_" and any other by file name without "cost_", so [null,
            // cost_1blood] reads "_ 1blood".
            return string.Join(" ", sprites.Select(sprite => sprite ? Program.ArtName(sprite.texture).Replace("cost_", "") : "_"));
        }

        [Fact]
        public void AwakeEnablesDebugKeysRecordsPathAndLoggerAndPatches()
        {
            Assert.True(ScriptDefines.DEBUG_KEYS_ENABLED);
            Assert.Equal(typeof(CardDesignPlugin).Assembly.Location, CardDesignPlugin.dllPath);
            Assert.Same(Plugin.Logger, CardDesignPlugin.Log);
            // Counts prefixes plus postfixes over every method patched in the process, not only
            // those of this plugin.
            Assert.Equal(3, Harmony.GetAllPatchedMethods().Select(Harmony.GetPatchInfo).Sum(patches => patches.Prefixes.Count + patches.Postfixes.Count));
        }

        [Fact]
        public void DisplayLoadsCostSpritesAndPicksBackByTemple()
        {
            CardDisplayer3D displayer = Program.BuildDisplayer();
            // Temples come in declared order, Nature, Undead, Tech, Wizard, matching the four
            // backs; one displayer is reused and the card is null.
            var backs = Enum.GetValues<CardTemple>().Select(temple => Program.ArtName(Program.Show(displayer, null, temple + ":A card.").baseTextureOverride));
            Assert.Equal("beastregularback undeadregularback techregularback magicregularback", string.Join(" ", backs));
            Assert.Equal("_ 1blood 2blood 3blood 4blood", Named(displayer.costTextures));
            Assert.Equal("1bone 2bone 3bone 4bone 5bone 6bone 7bone 8bone 9bone 10bone _ _", Named(displayer.boneCostTextures));
            Assert.Equal("1energy 2energy 3energy 4energy 5energy 6energy _", Named(displayer.energyCostTextures));
            Assert.Equal("_ orangegem bluegem greengem", Named(displayer.gemCostTextures));
        }

        [Fact]
        public void DisplayAddsOneDescriptionLineAndMovesPortraitAndCost()
        {
            CardDisplayer3D displayer = Program.BuildDisplayer();
            Program.Show(displayer, null, "Tech:Zaps a foe. Then rests.");
            TextMeshPro text = displayer.healthText.transform.Find("DESCRIPTION").gameObject.GetComponent<TextMeshPro>();
            Assert.Equal("Zaps a foe.", text.text);
            Assert.Equal(-0.4906f, text.transform.localPosition.y);
            Assert.Equal(0.0348f, displayer.instantiatedPortraitObj.transform.localPosition.y);
            Assert.Equal(-0.0938f, displayer.costRenderer.transform.localPosition.y);
            // With the portrait gone, a second show must still work, reuse the single DESCRIPTION
            // child and add the missing full stop, just as the first show kept only "Zaps a foe.".
            displayer.instantiatedPortraitObj = null;
            Program.Show(displayer, null, "Undead:Rises again");
            Assert.Equal(1, displayer.healthText.transform.childCount);
            Assert.Equal("Rises again.", text.text);
        }

        [Fact]
        public void UpdateInteractableIconsPatchLetsTheGamesUpdateRun()
        {
            PlayableCard card = new GameObject("Card").AddComponent<PlayableCard>();
            card.UpdateInteractableIcons();
            // A count of one shows the game's own method body still ran, once, under the patch.
            Assert.Equal(1, card.interactableIconUpdates);
        }

        [Fact]
        public void LoadTextureReadsNamedPngBesideDllAndConvertToSpriteCoversIt()
        {
            Texture2D texture = CardDesignPlugin.LoadTexture("techregularback");
            Assert.Equal(("techregularback", FilterMode.Point), (Program.ArtName(texture), texture.filterMode));
            Sprite sprite = CardDesignPlugin.ConvertToSprite(texture);
            Assert.Same(texture, sprite.texture);
            Assert.Equal(new Rect(0f, 0f, texture.width, texture.height), sprite.rect);
            // The same Sprite object is expected again for a second load of the same file.
            Assert.Same(sprite, CardDesignPlugin.ConvertToSprite(CardDesignPlugin.LoadTexture("techregularback")));
        }

        [Fact]
        public void MakeReadableCopiesThroughRenderTextureIntoNewPointFilteredTexture()
        {
            // These three bytes are no real image; MakeReadable only has to carry them through
            // unchanged.
            Texture2D source = new Texture2D(3, 4) { content = new byte[] { 1, 2, 3 } };
            Texture2D readable = CardDesignPlugin.MakeReadable(source);
            Assert.NotSame(source, readable);
            Assert.Equal((3, 4, FilterMode.Point), (readable.width, readable.height, readable.filterMode));
            Assert.Equal(source.content, readable.content);
            // Expects MakeReadable to leave no active render texture behind.
            Assert.Null(RenderTexture.active);
        }
    }
}
