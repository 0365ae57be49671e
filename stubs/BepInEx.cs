// Stand-in for the BepInEx loader: only what the plugin calls.
using System;
using BepInEx.Logging;
using UnityEngine;

namespace BepInEx
{
    public class BepInPlugin : Attribute
    {
        /// <summary>
        /// Ignores GUID, name and version, which real BepInEx keeps as attribute properties.
        /// </summary>
        public BepInPlugin(string GUID, string Name, string Version)
        {
        }
    }

    public class PluginInfo
    {
        public string Location;
    }

    public abstract class BaseUnityPlugin : MonoBehaviour
    {
        public PluginInfo Info;
        public ManualLogSource Logger = new ManualLogSource();

        protected BaseUnityPlugin()
        {
            Info = new PluginInfo { Location = GetType().Assembly.Location };
        }
    }
}

namespace BepInEx.Logging
{
    public class ManualLogSource
    {
    }
}
