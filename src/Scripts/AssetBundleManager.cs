/*
 * Static loaders for assets in Resources, each prefixing the name with a fixed subfolder. For
 * example, Icon("cat") loads the Sprite at Resources/Icon/cat, and Resources.Load gives null when
 * no asset of that type is there.
 */
using UnityEngine;

public class AssetBundleManager
{
    public static GameObject Prefab(string name)
    {
        return Resources.Load<GameObject>("Prefab/" + name);
    }

    public static GameObject ShopIconPrefab(string name)
    {
        return Resources.Load<GameObject>("ShopIcon/" + name);
    }

    public static Sprite Icon(string name)
    {
        return Resources.Load<Sprite>("Icon/" + name);
    }

    public static Sprite SmallIcon(string name)
    {
        return Resources.Load<Sprite>("SmallIcon/" + name);
    }

    public static Sprite Spary(string name)
    {
        return Resources.Load<Sprite>("Spary/" + name);
    }

    /// <summary>
    /// Despite its name, this reads from the Sprite folder, not the Prefab folder.
    /// </summary>
    public static Sprite Prefab_Sprite(string name)
    {
        return Resources.Load<Sprite>("Sprite/" + name);
    }

    public static Sprite ShopAnimalIcon(string name)
    {
        return Resources.Load<Sprite>("ShopAnimalIcon/" + name);
    }
}
