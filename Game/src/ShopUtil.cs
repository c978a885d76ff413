using System.Globalization;

/// <summary>
/// How the shops write amounts: with thousands commas, Spina with its "s", and material points
/// under the material's name (System texts "MaterialType" + the material's number).
/// </summary>
public static class ShopUtil
{
    public static string IntToCommaString(int value)
    {
        return value.ToString("N0", CultureInfo.InvariantCulture);
    }

    public static string IntToCommaStringWithUnit(int value, string unit)
    {
        return IntToCommaString(value) + unit;
    }

    public static string IntToSpinaString(int value)
    {
        return IntToCommaStringWithUnit(value, "s");
    }

    public static string GetLocalizedMaterialName(int materialType, SystemTextManager systemTextManager)
    {
        return systemTextManager.Get("MaterialType" + materialType);
    }
}
