/*
 * Asset data holding an icon, a title and a list of titled text sections.
 */
using System;
using UnityEngine;

public class Readme : ScriptableObject
{
    public Texture2D icon;
    public string title;

    /// <summary>
    /// Serializable lets Unity store the sections array inside the asset.
    /// </summary>
    [Serializable]
    public class Section
    {
        public string heading, text, linkText, url;
    }

    public Section[] sections;

    public bool loadedLayout;
}
