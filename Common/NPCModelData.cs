namespace Toram.Common
{
    /// <summary>
    /// How an NPC looks: its parts, its height in hundredths, face (face id times ten plus sex),
    /// hair, hair tail and head (-1 for none), the packed skin, face and hair colours (top byte the
    /// texture, then RGB) and its bone model (below 10000 the avatar's).
    /// </summary>
    public class NPCModelData
    {
        public NPCPartsData[] partList;
        public byte Height { get; set; }
        public int FaceId { get; set; }
        public int HairId { get; set; }
        public int HairTailId { get; set; }
        public int HeadId { get; set; }
        public int SkinColor { get; set; }
        public int FaceColor { get; set; }
        public int HairColor { get; set; }
        public int BoneID { get; set; }
    }
}
