/*
 * Restyles the game's 3D cards through a BepInEx plugin: on load it applies every Harmony patch in
 * the assembly, and two of them hook CardDisplayer3D.DisplayInfo. Before DisplayInfo runs, the
 * prefix resizes text, moves the ability icon groups, changes the portrait defaults, swaps in
 * custom cost sprites and picks a card back by temple. After it runs, the postfix creates or
 * updates a child text object that shows the card's description. PNG images are read from the
 * folder holding the plugin DLL and cached by name, and sprites are cached per texture. Awake must
 * run first, because the texture loader depends on the DLL path it records.
 */
using BepInEx;
using BepInEx.Logging;
using GBC;
using DiskCardGame;
using HarmonyLib;
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using TMPro;

namespace pixelprofiligatecarddesign
{
    [BepInPlugin(PluginGuid, PluginName, PluginVersion)]
    public class CardDesignPlugin : BaseUnityPlugin
    {
        private const string PluginGuid = "talmerel.pixelprofiligatecarddesign.pixelprofiligatecarddesign";
        private const string PluginName = "pixelprofiligatecarddesign";
        private const string PluginVersion = "2.0.0";

        /// <summary>
        /// Full path of the plugin DLL, set in Awake; LoadTexture removes the DLL file name from it
        /// to get the image folder.
        /// </summary>
        public static string dllPath;

        public static ManualLogSource Log;

        /// <summary>
        /// Loaded textures, keyed by file name without extension; entries are never removed, so
        /// each PNG is read from disk at most once per session.
        /// </summary>
        public static Dictionary<string, Texture2D> textures = new Dictionary<string, Texture2D>();

        /// <summary>
        /// Keyed by texture object, so a cached texture always maps to the same sprite.
        /// </summary>
        public static Dictionary<Texture2D, Sprite> sprites = new Dictionary<Texture2D, Sprite>();

        private void Awake()
        {
            ScriptDefines.DEBUG_KEYS_ENABLED = true;
            dllPath = base.Info.Location;
            CardDesignPlugin.Log = base.Logger;
            var harmony = new Harmony(PluginGuid);
            // Applies every class in this assembly marked with HarmonyPatch, including the nested
            // patch classes below.
            harmony.PatchAll();
        }

        /// <summary>
        /// Returns the cached texture for a name, or else reads "&lt;name&gt;.png" from the DLL
        /// folder; for example, "cost_2blood" becomes that folder plus "cost_2blood.png". If the
        /// file is missing, ReadAllBytes throws before anything is cached. LoadImage replaces the
        /// 2x2 placeholder size with the image's real size.
        /// </summary>
        public static Texture2D LoadTexture(string texturename)
        {
            if (textures.ContainsKey(texturename)) return textures[texturename];
            string imgp = dllPath.Replace("pixelprofiligatecarddesign.dll", "") + texturename + ".png";
            byte[] array = File.ReadAllBytes(imgp);
            Texture2D texture2D = new Texture2D(2, 2);
            texture2D.LoadImage(array);
            // Point filtering keeps pixel-art edges sharp when the texture is scaled.
            texture2D.filterMode = FilterMode.Point;
            textures[texturename] = texture2D;
            return texture2D;
        }

        public static Sprite ConvertToSprite(Texture2D tex)
        {
            if (sprites.ContainsKey(tex)) return sprites[tex];
            // The sprite covers the whole texture, with a centred pivot and 100 pixels per unit.
            Sprite sprite = Sprite.Create(tex, new Rect(0f, 0f, tex.width, tex.height), new Vector2(0.5f, 0.5f), 100f);
            sprites[tex] = sprite;
            return sprite;
        }

        /// <summary>
        /// Runs on every DisplayInfo call and overwrites fixed layout values and cost sprites on
        /// the displayer. The caches avoid reloading images, but the bone, energy and gem arrays
        /// are newly allocated on each call.
        /// </summary>
        public static void ChangeCostTextures(CardDisplayer3D cardDisplayer3D)
        {
            cardDisplayer3D.healthText.fontSizeMin = 1f;
            cardDisplayer3D.healthText.fontSizeMax = 1f;
            cardDisplayer3D.healthText.fontSize = 1f;
            cardDisplayer3D.defaultHealthTextPos = new Vector2(0.311f, 0.36f);

            cardDisplayer3D.attackText.fontSizeMin = 1f;
            cardDisplayer3D.attackText.fontSizeMax = 1f;
            cardDisplayer3D.attackText.fontSize = 1f;

            cardDisplayer3D.nameText.fontSizeMin = 0.2f;
            cardDisplayer3D.nameText.fontSizeMax = 1f;
            cardDisplayer3D.nameText.fontSize = 1f;

            cardDisplayer3D.attackText.transform.localPosition = new Vector3(-0.2878f, -0.1089f, -3.84f);

            foreach (GameObject icongroup in cardDisplayer3D.AbilityIcons.defaultIconGroups)
            {
                icongroup.transform.localPosition = new Vector3(-0.34f, 0.1f, 0f);
                icongroup.transform.localScale = new Vector3(0.18f, 0.12f, 1f);
            }

            cardDisplayer3D.defaultPortraitPos = new Vector2(0.0023f, 0.1348f);
            cardDisplayer3D.defaultPortraitScale = new Vector2(0.6935f, 0.4253f);

            // Index 0 keeps the game's sprite, while indices 1 to 4 get "cost_1blood" through
            // "cost_4blood". This array is written in place, so it must already have at least five
            // slots.
            for (int i = 0; i < 5; i++)
            {
                if (i != 0)
                {
                    cardDisplayer3D.costTextures[i] = ConvertToSprite(LoadTexture("cost_" + i.ToString() + "blood"));

                }
            }
            cardDisplayer3D.boneCostTextures = new Sprite[12];
            // Slot i holds the sprite for a cost of i+1 bones, so slot 0 is "cost_1bone" and slot
            // 9 is "cost_10bone". Slots 10 and 11 stay null.
            for (int i = 0; i < 11; i++)
            {
                if (i != 10) cardDisplayer3D.boneCostTextures[i] = ConvertToSprite(LoadTexture("cost_" + (i + 1).ToString() + "bone"));

            }
            cardDisplayer3D.energyCostTextures = new Sprite[7];
            for (int i = 0; i < 7; i++)
            {
                // Slot i is the sprite for i+1 energy, so slots 0 to 5 cover costs 1 to 6 and slot
                // 6 stays null.
                if (i != 6) cardDisplayer3D.energyCostTextures[i] = ConvertToSprite(LoadTexture("cost_" + (i + 1).ToString() + "energy"));

            }
            cardDisplayer3D.gemCostTextures = new Sprite[4];
            // Slot 0 stays null; slots 1, 2 and 3 get the orange, blue and green gem sprites.
            for (int i = 0; i < 4; i++)
            {
                if (i == 1) cardDisplayer3D.gemCostTextures[i] = ConvertToSprite(LoadTexture("cost_" + "orangegem"));
                if (i == 2) cardDisplayer3D.gemCostTextures[i] = ConvertToSprite(LoadTexture("cost_" + "bluegem"));
                if (i == 3) cardDisplayer3D.gemCostTextures[i] = ConvertToSprite(LoadTexture("cost_" + "greengem"));

            }
        }
        /// <summary>
        /// Produces a CPU-readable, point-filtered copy of any texture by drawing it into a
        /// temporary render texture and reading the pixels back. Whatever render texture was active
        /// beforehand is restored.
        /// </summary>
        public static Texture2D MakeReadable(Texture2D texture)
        {
            // Skapa en ny RenderTexture i samma storlek som originalet
            RenderTexture renderTexture = RenderTexture.GetTemporary(
                texture.width,
                texture.height,
                0,
                RenderTextureFormat.Default,
                RenderTextureReadWrite.Linear
            );

            // Kopiera originalet till RenderTexture
            Graphics.Blit(texture, renderTexture);

            // Spara den aktuella aktiva RenderTexture
            RenderTexture oldRenderTexture = RenderTexture.active;

            // Sätt den nya RenderTexture som aktiv
            RenderTexture.active = renderTexture;

            // Skapa en ny läsbar Texture2D
            Texture2D readableTexture = new Texture2D(texture.width, texture.height);

            // Läs pixlar från RenderTexture till den nya Texture2D
            readableTexture.ReadPixels(
                new Rect(0, 0, renderTexture.width, renderTexture.height),
                0,
                0
            );
            readableTexture.Apply();

            // Återställ den aktiva RenderTexture
            RenderTexture.active = oldRenderTexture;

            // Frigör den temporära RenderTexture
            RenderTexture.ReleaseTemporary(renderTexture);

            // Sätt filtermode till Point för pixelart
            readableTexture.filterMode = FilterMode.Point;

            return readableTexture;
        }

        [HarmonyPatch(typeof(Card), "UpdateInteractableIcons")]
        public class UpdateInteractableIconsPatch
        {
            /// <summary>
            /// Returning true lets Card.UpdateInteractableIcons run unchanged.
            /// </summary>
            public static bool Prefix(ref Card __instance)
            {
                return true;
            }
        }

        [HarmonyPatch(typeof(CardDisplayer3D), "DisplayInfo")]
        public class DisplayInfoRestylePatch
        {

            /// <summary>
            /// Runs before the game's DisplayInfo, so the new layout defaults and
            /// baseTextureOverride are already set when the card is drawn; returning true keeps the
            /// original method. Temples other than the four listed keep whatever override
            /// renderInfo already had.
            /// </summary>
            public static bool Prefix(ref CardDisplayer3D __instance, CardRenderInfo renderInfo, DiskCardGame.PlayableCard playableCard)
            {
                ChangeCostTextures(__instance);
                if (renderInfo.baseInfo.temple == CardTemple.Nature) renderInfo.baseTextureOverride = LoadTexture("beastregularback");
                if (renderInfo.baseInfo.temple == CardTemple.Tech) renderInfo.baseTextureOverride = LoadTexture("techregularback");
                if (renderInfo.baseInfo.temple == CardTemple.Undead) renderInfo.baseTextureOverride = LoadTexture("undeadregularback");
                if (renderInfo.baseInfo.temple == CardTemple.Wizard) renderInfo.baseTextureOverride = LoadTexture("magicregularback");
                return true;
            }

        }
        [HarmonyPatch(typeof(CardDisplayer3D), "DisplayInfo")]
        public class DisplayInfoDescriptionPatch
        {

            public static void Postfix(ref CardDisplayer3D __instance, CardRenderInfo renderInfo, DiskCardGame.PlayableCard playableCard)

            {
                // The description object is created once per displayer by cloning the health text
                // and parenting it under it, so it inherits that text's font and material. Find
                // checks only direct children named "DESCRIPTION", so later calls reuse the clone.
                if (!__instance.healthText.gameObject.transform.Find("DESCRIPTION"))
                {
                    GameObject gObject = GameObject.Instantiate(__instance.healthText.gameObject);
                    gObject.name = "DESCRIPTION";
                    gObject.transform.parent = __instance.healthText.gameObject.transform;
                }
                  if (__instance.healthText.gameObject.transform.Find("DESCRIPTION"))
                  {
                    GameObject gObject = __instance.healthText.gameObject.transform.Find("DESCRIPTION").gameObject;
                    TextMeshPro text = gObject.GetComponent<TextMeshPro>();
                    // Scale and position are relative to the health text, which is its parent.
                    gObject.transform.localScale = new Vector3(4.8f, 2.5f, 2.5f);
                    gObject.transform.localPosition = new Vector3(-0.12f, -0.4906f, 0f);
                    text.fontSizeMin = 0.01f;
                    text.fontSizeMax = 0.1f;
                    text.alignment = TextAlignmentOptions.Left;    
                    text.fontSize = 0.01f;
                    text.color = new Color(0.49019608f, 0.30588236f, 0.18823530f);
                    // Keeps only the text before the first period and adds a period back; "Deals
                    // damage. Then dies." becomes "Deals damage.". A description with no period
                    // gets one appended.
                    if (__instance.info != null) text.text = __instance.info.description.Split('.')[0] + ".";
                  }
                  if (__instance.instantiatedPortraitObj != null)
                  {
                    // Raises the portrait by 0.0348 from its current local position, leaving x and
                    // z unchanged.
                    __instance.instantiatedPortraitObj.transform.localPosition = new Vector3(__instance.instantiatedPortraitObj.transform.localPosition.x, __instance.instantiatedPortraitObj.transform.localPosition.y + 0.0348f, __instance.instantiatedPortraitObj.transform.localPosition.z);
                  }

                // Keeps the cost renderer's x and z but sets its y to -0.0938.
                __instance.costRenderer.gameObject.transform.localPosition = new Vector3(__instance.costRenderer.transform.localPosition.x, -0.0938f, __instance.costRenderer.transform.localPosition.z);
            }
        }
    }
}
