// Stands in for the server's store of the player's account: what the account file (JSON) holds.
using System.Collections.Generic;
using Toram.Common.Items;
using Toram.Common.Operations.Main.Ranking;
using Toram.Common.Pets;
using Toram.Common.Player;

namespace GameServer
{
    public class Account
    {
        public ArchetypeProperties Properties { get; set; } = new ArchetypeProperties();
        public int Gold { get; set; }
        public int Orbs { get; set; }
        public int AvatarTickets { get; set; }
        public int BagCapacity { get; set; }
        public int FavoriteWarpPoints { get; set; }
        public int ComboPoints { get; set; }
        /// <summary>Bought play time per special quest id; only the quests listed here can be bought for.</summary>
        public Dictionary<long, int> SpecialQuestTimes { get; set; } = new Dictionary<long, int>();
        /// <summary>Orb price per OrbServiceType name; a service with no price is not for sale.</summary>
        public Dictionary<string, int> ServicePrices { get; set; } = new Dictionary<string, int>();
        /// <summary>The locked functions, by GameSystemFlag name.</summary>
        public List<string> Limits { get; set; } = new List<string>();
        public List<BagItemData> Items { get; set; } = new List<BagItemData>();
        /// <summary>The pets' storage boxes by pet index, of the pet's Storage slots; a pet not listed has an empty box.</summary>
        public Dictionary<int, List<PetStorageItemData>> PetStorage { get; set; } = new Dictionary<int, List<PetStorageItemData>>();
        public List<BagItemData> OrbEquipItems { get; set; } = new List<BagItemData>();
        public List<PetData> Pets { get; set; } = new List<PetData>();
        /// <summary>What removing a pet gives back, by pet index; a pet without an entry cannot be removed.</summary>
        public Dictionary<int, List<RewardData>> PetRewards { get; set; } = new Dictionary<int, List<RewardData>>();
        /// <summary>A new player gets the new-player guide.</summary>
        public bool NewPlayer { get; set; }
        /// <summary>The ranking boards by board name (Personal, Guild), then by difficulty (-1 all).</summary>
        public Dictionary<string, Dictionary<int, RankingResponse>> Rankings { get; set; } = new Dictionary<string, Dictionary<int, RankingResponse>>();
    }
}
