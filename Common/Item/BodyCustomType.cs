using System;

namespace Toram.Common.Item
{
    /// <summary>
    /// The body custom bits of an appearance: the body shape (two or three pieces) and the costume
    /// worn on the top (ChangeCostume1) or the bottom (ChangeCostume2). Bits 16 and 32 belong to
    /// the option and the decoration.
    /// </summary>
    [Flags]
    public enum BodyCustomType
    {
        Normal = 0,
        ChangeShape2 = 1,
        ChangeShape3 = 2,
        ChangeCostume1 = 4,
        ChangeCostume2 = 8,
    }
}
