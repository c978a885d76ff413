using System;

namespace Toram.Common.Systems
{
    /// <summary>Game functions that an account can have locked, one bit each.</summary>
    [Flags]
    public enum GameSystemFlag
    {
        Shop = 1,
        PetRecycle = 2,
        Metia = 4,
    }
}
