using UnityEngine;

/// <summary>
/// The orb shop's pet button ("UI/Menu/Orb/OrbShopPetButton"): PetButton (UIOrbShopPetButton)
/// slides Panel out by 200 while the finger that pressed it stays down.
/// </summary>
public static class OrbShopPetButtonView
{
    public static void Register()
    {
        Resources.Register("UI/Menu/Orb/OrbShopPetButton", Build);
    }

    private static GameObject Build()
    {
        GameObject root = new GameObject("OrbShopPetButton");
        UIIruna2AnchorSimple panel = ViewUtil.Child(root, "Panel").AddComponent<UIIruna2AnchorSimple>();
        ViewUtil.Set(panel, "moveOffset", Vector3.up * 200f);
        GameObject button = ViewUtil.Child(root, "PetButton");
        button.AddComponent<BoxCollider>();
        ViewUtil.Set(button.AddComponent<UIOrbShopPetButton>(), "griadPanel", panel);
        return root;
    }
}
