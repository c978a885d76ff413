namespace Toram.Common.Bonus
{
    /// <summary>One bonus line: a status parameter (Key) and the amount it adds (Value).</summary>
    public class BonusParameter
    {
        public short Key { get; private set; }
        public short Value { get; private set; }

        public BonusParameter(short key, short value)
        {
            Key = key;
            Value = value;
        }
    }
}
