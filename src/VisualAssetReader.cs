using System;
using System.Collections.Generic;

/// <summary>
/// The background or character list: each entry names its base layer and four overlay layers.
/// </summary>
[Serializable]
public class VisualAssetReader
{
    public List<VisualAssetItem> data = new List<VisualAssetItem>();
}

[Serializable]
public class VisualAssetItem
{
    public string ID;
    public string Base;
    public string Overlay_1;
    public string Overlay_2;
    public string Overlay_3;
    public string Overlay_4;
}
