/// <summary>
/// Wraps a single string array, asset, as one value type.
/// </summary>
public struct AssetList
{
    public string[] asset;
}
