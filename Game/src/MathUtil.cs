using UnityEngine;

/// <summary>
/// Conversions of the packed numbers that the server and the master data send.
/// </summary>
public static class MathUtil
{
    /// <summary>0x00RRGGBB (the top byte is not colour) to an opaque colour.</summary>
    public static Color32 Int32RGBToColor32(int rgb)
    {
        return new Color32((byte)(rgb >> 16), (byte)(rgb >> 8), (byte)rgb, 255);
    }

    /// <summary>0xRRGGBBAA to its four bytes, in the order r, g, b, a.</summary>
    public static byte[] Int32RGBAColorToByte(int rgba)
    {
        return new byte[] { (byte)(rgba >> 24), (byte)(rgba >> 16), (byte)(rgba >> 8), (byte)rgba };
    }

    public static Vector3 FloatArrayToVector3(float[] values)
    {
        return new Vector3(values[0], values[1], values[2]);
    }
}
