using UnityEngine;

/// <summary>
/// Readme data (ScriptableObject) with its sections and layout state.
/// </summary>
public class Readme : ScriptableObject
{
    public Texture2D icon;          // The icon that to be shown next to the heading
    public string title;            // The title at the top of the page
    public Section[] sections;      // The sections that make up the readme
    /// <summary>
    /// A layout flag stored in the asset, not part of the readme content.
    /// </summary>
    public bool loadedLayout;       // States whether to read the layout details - internal use

    /// <summary>
    /// Marked Serializable so each section is saved inside the Readme asset.
    /// </summary>
    [System.Serializable]
    public class Section
    {
        public string heading;      // Bold heading that will show at the top of the section
        public string text;         // General text under the heading
        public string linkText;     // The text that links will be shown on
        public string url;          // The URL that the linktext will hold
    }
}
