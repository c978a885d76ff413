namespace Toram.Common
{
    /// <summary>One part of an NPC: its kind, model id and three colours (0xRRGGBB).</summary>
    public class NPCPartsData
    {
        public ModelType PartsType { get; set; }
        public int ModelId { get; set; }
        public int ColorR { get; set; }
        public int ColorG { get; set; }
        public int ColorB { get; set; }
    }
}
