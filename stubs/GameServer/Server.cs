// Stands in for the game's server. It keeps one account, loaded from the account file the host
// names, and answers each operation with plain rules on that state; it makes up no data. Later
// operations are added to Request the same way.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using Toram.Common;
using Toram.Common.Items;
using Toram.Common.Operations.Login;
using Toram.Common.Operations.Main.Item;
using Toram.Common.Operations.Main.Orb;
using Toram.Common.Operations.Main.Pet;
using Toram.Common.Operations.Main.PetStorage;
using Toram.Common.Operations.Main.Ranking;
using Toram.Common.Orbs;
using Toram.Common.Pets;
using Toram.Common.Systems;
using Toram.Common.Trophies;

namespace GameServer
{
    public class Server
    {
        public const short Ok = 0;
        public const short NotEnoughOrbs = 1;
        public const short PriceChanged = 2;
        public const short NotForSale = 3;
        public const short NoSuchPet = 4;
        public const short NotRecyclable = 5;
        public const short Refused = 6;
        public const short UnknownOperation = 255;

        /// <summary>Five bags of 20 slots.</summary>
        private const int MaxBagCapacity = 100;

        private static readonly Dictionary<ItemOperationCode, OrbServiceType> purchases = new Dictionary<ItemOperationCode, OrbServiceType>
        {
            { ItemOperationCode.ServiceBuyItemBagSlot, OrbServiceType.ItemSlot },
            { ItemOperationCode.ServiceBuyFavoriteWarpPoint, OrbServiceType.FavoriteWarpPoint },
            { ItemOperationCode.ServiceBuyComboPoint, OrbServiceType.ComboPoint },
            { ItemOperationCode.ServiceBuySpecialQuestTime, OrbServiceType.SpecialQuestTime },
        };

        private readonly Account account;

        public Server(string accountPath)
        {
            account = JsonSerializer.Deserialize<Account>(File.ReadAllText(accountPath), new JsonSerializerOptions { PropertyNameCaseInsensitive = true });
            foreach (PetData pet in account.Pets)
                account.PetStorage.TryAdd(pet.Index, new List<PetStorageItemData>());
        }

        public OperationResponse Request(OperationCode code, byte subCode, Dictionary<byte, object> parameters)
        {
            if (code == OperationCode.Login)
                return Reply(code, subCode, Ok, Login());
            if (code == OperationCode.ItemOperation)
            {
                ItemOperationCode item = (ItemOperationCode)subCode;
                if (item == ItemOperationCode.GetOrbNum)
                    return Reply(code, subCode, Ok, new OrbNumResponse { OrbNum = account.Orbs, AvatarTicket = account.AvatarTickets }.GetPacket());
                if (item == ItemOperationCode.ServicePrice)
                {
                    OrbServiceRequest request = new OrbServiceRequest(parameters);
                    return Reply(code, subCode, Ok, ServiceState(request.ServiceType, request.SpecialId));
                }
                if (purchases.ContainsKey(item))
                    return Buy(subCode, purchases[item], new OrbServiceRequest(parameters));
                if (item == ItemOperationCode.ItemBagSort || item == ItemOperationCode.DiscardItem || item == ItemOperationCode.EquipItem)
                    return ItemBag(item, parameters);
            }
            if (code == OperationCode.PetOperation && (PetOperationCode)subCode == PetOperationCode.GetList)
                return Reply(code, subCode, Ok, new PetListResponse { Pets = account.Pets.ToArray() }.GetPacket());
            if (code == OperationCode.PetOperation)
                return ChangePet((PetOperationCode)subCode, Convert.ToByte(parameters[0]));
            if (code == OperationCode.RankingOperation)
                return Reply(code, subCode, Ok, Ranking((RankingOperationCode)subCode, Convert.ToInt32(parameters[0])));
            if (code == OperationCode.StorageOperation)
                return Storage((StorageOperationCode)subCode, parameters);
            return Reply(code, subCode, UnknownOperation, new Dictionary<byte, object>());
        }

        /// <summary>The account's board for that difficulty; an empty board when it holds none.</summary>
        private Dictionary<byte, object> Ranking(RankingOperationCode board, int difficulty)
        {
            Dictionary<int, RankingResponse> boards;
            RankingResponse found;
            if (!account.Rankings.TryGetValue(board.ToString(), out boards) || !boards.TryGetValue(difficulty, out found))
                found = new RankingResponse();
            return found.GetPacket();
        }

        /// <summary>
        /// A change of the pet at index: to battle (the only one there), back from battle, seen, or
        /// removed for the rewards the account gives it (refused when it gives none).
        /// </summary>
        private OperationResponse ChangePet(PetOperationCode operation, byte index)
        {
            PetData pet = account.Pets.Find(p => p.Index == index);
            if (pet == null)
                return Reply(OperationCode.PetOperation, (byte)operation, NoSuchPet, new Dictionary<byte, object>());
            if (operation == PetOperationCode.Remove)
            {
                List<RewardData> rewards;
                if (!account.PetRewards.TryGetValue(index, out rewards) || rewards.Count == 0)
                    return Reply(OperationCode.PetOperation, (byte)operation, NotRecyclable, new Dictionary<byte, object>());
                account.Pets.Remove(pet);
                RemovePetResponse removed = new RemovePetResponse { RewardData = new RewardResponseData { RewardItem = rewards.ToArray() }, PetIndex = index };
                return Reply(OperationCode.PetOperation, (byte)operation, Ok, removed.GetPacket());
            }
            if (operation == PetOperationCode.Battle)
            {
                foreach (PetData other in account.Pets)
                    other.Flag &= unchecked((byte)~2);
                pet.Flag |= 2;
            }
            else if (operation == PetOperationCode.Retreat)
            {
                pet.Flag &= unchecked((byte)~2);
                index = 0;
            }
            else
            {
                pet.Flag |= 1;
            }
            return Reply(OperationCode.PetOperation, (byte)operation, Ok, new ChangePetResponse { PetIndex = index }.GetPacket());
        }

        private Dictionary<byte, object> Login()
        {
            GameSystemFlag limits = 0;
            foreach (string name in account.Limits)
                limits |= Enum.Parse<GameSystemFlag>(name);
            return new LoginResponse
            {
                Properties = account.Properties,
                Gold = account.Gold,
                OrbNum = account.Orbs,
                AvatarTicket = account.AvatarTickets,
                BagCapacity = account.BagCapacity,
                FavoriteWarpPoints = account.FavoriteWarpPoints,
                SystemFlag = limits,
                Items = account.Items.ToArray(),
                OrbEquipItems = account.OrbEquipItems.ToArray(),
                Pets = account.Pets.ToArray(),
                NewPlayer = account.NewPlayer,
            }.GetPacket();
        }

        /// <summary>
        /// A purchase: refused when the service is not for sale, when the player agreed to another
        /// price or has too few orbs; otherwise the price is taken from the orbs and the count grows by one.
        /// </summary>
        private OperationResponse Buy(byte subCode, OrbServiceType type, OrbServiceRequest request)
        {
            int price = Price(type, request.SpecialId);
            short result = price < 0 ? NotForSale
                : request.OrbNum != 0 && request.OrbNum != price ? PriceChanged
                : account.Orbs < price ? NotEnoughOrbs : Ok;
            if (result == Ok)
            {
                account.Orbs -= price;
                if (type == OrbServiceType.ItemSlot)
                    account.BagCapacity++;
                else if (type == OrbServiceType.FavoriteWarpPoint)
                    account.FavoriteWarpPoints++;
                else if (type == OrbServiceType.ComboPoint)
                    account.ComboPoints++;
                else
                    account.SpecialQuestTimes[request.SpecialId]++;
            }
            return Reply(OperationCode.ItemOperation, subCode, result, ServiceState(type, request.SpecialId));
        }

        /// <summary>The price of a service, or -1: no price in the account, bags at their maximum, an unknown special quest.</summary>
        private int Price(OrbServiceType type, long specialId)
        {
            int price;
            if (!account.ServicePrices.TryGetValue(type.ToString(), out price))
                return -1;
            if (type == OrbServiceType.ItemSlot && account.BagCapacity >= MaxBagCapacity)
                return -1;
            if (type == OrbServiceType.SpecialQuestTime && !account.SpecialQuestTimes.ContainsKey(specialId))
                return -1;
            return price;
        }

        private Dictionary<byte, object> ServiceState(OrbServiceType type, long specialId)
        {
            int count;
            if (type == OrbServiceType.ItemSlot)
                count = account.BagCapacity;
            else if (type == OrbServiceType.FavoriteWarpPoint)
                count = account.FavoriteWarpPoints;
            else if (type == OrbServiceType.ComboPoint)
                count = account.ComboPoints;
            else
                account.SpecialQuestTimes.TryGetValue(specialId, out count);
            return new OrbServiceResponse { ServiceType = type, OrbNum = account.Orbs, Price = Price(type, specialId), Count = count }.GetPacket();
        }

        /// <summary>
        /// The bags' own operations, answered with the bags: a sort of the bags whose bits are set; a
        /// deletion, refused when an item is not there or is worn; an item put on in a slot, or taken
        /// off when it is worn there.
        /// </summary>
        private OperationResponse ItemBag(ItemOperationCode operation, Dictionary<byte, object> parameters)
        {
            if (operation == ItemOperationCode.ItemBagSort)
                SortBags(account.Items, Convert.ToInt32(parameters[0]));
            else if (operation == ItemOperationCode.DiscardItem)
            {
                int[] uuids = (int[])parameters[0];
                if (Array.Exists(uuids, uuid => !account.Items.Exists(i => i.Uuid == uuid && i.Equip == 0)))
                    return Reply(OperationCode.ItemOperation, (byte)operation, Refused, new Dictionary<byte, object>());
                account.Items.RemoveAll(i => Array.IndexOf(uuids, i.Uuid) >= 0);
            }
            else
            {
                byte slot = Convert.ToByte(parameters[0]);
                BagItemData item = account.Items.Find(i => i.Uuid == Convert.ToInt32(parameters[1]));
                if (item == null)
                    return Reply(OperationCode.ItemOperation, (byte)operation, Refused, new Dictionary<byte, object>());
                bool worn = item.Equip == slot;
                foreach (BagItemData other in account.Items.FindAll(i => i.Equip == slot))
                    other.Equip = 0;
                if (!worn)
                    item.Equip = slot;
            }
            return Reply(OperationCode.ItemOperation, (byte)operation, Ok, new ItemBagResponse { Items = account.Items.ToArray() }.GetPacket());
        }

        /// <summary>
        /// The pets' storage boxes (every pet has one, of the pet's Storage slots, empty when the
        /// account lists none), answered with the box and, when the bags changed, the bags: the
        /// list of pets with a box; a box's items; an item put in from the bags (refused when worn or the box is full);
        /// one taken out into the bags, into the bag asked for when it has room; the box's bags whose
        /// bits are set sorted; an item's user flags set, in the box or else in the bags; items
        /// deleted. Refused for a pet not there and for an item not there.
        /// </summary>
        private OperationResponse Storage(StorageOperationCode operation, Dictionary<byte, object> parameters)
        {
            if (operation == StorageOperationCode.List)
                return Reply(OperationCode.StorageOperation, (byte)operation, Ok, new PetListResponse { Pets = account.Pets.FindAll(p => account.PetStorage.ContainsKey(p.Index)).ToArray() }.GetPacket());
            byte index = Convert.ToByte(parameters[0]);
            PetData pet = account.Pets.Find(p => p.Index == index);
            List<PetStorageItemData> box;
            OperationResponse refused = Reply(OperationCode.StorageOperation, (byte)operation, Refused, new Dictionary<byte, object>());
            if (pet == null || !account.PetStorage.TryGetValue(index, out box))
                return refused;
            bool bags = operation == StorageOperationCode.Put || operation == StorageOperationCode.Take;
            if (operation == StorageOperationCode.Put)
            {
                BagItemData item = account.Items.Find(i => i.Uuid == Convert.ToInt32(parameters[1]));
                int slot = FreeSlot(box, 0, pet.Storage);
                if (item == null || item.Equip != 0 || slot < 0)
                    return refused;
                account.Items.Remove(item);
                box.Add(Copy<PetStorageItemData>(item, slot));
            }
            else if (operation == StorageOperationCode.Take)
            {
                int uuid = new PetStorageItemData((Dictionary<object, object>)parameters[2]).Uuid;
                PetStorageItemData item = box.Find(i => i.Uuid == uuid);
                int bag = Convert.ToInt32(parameters[1]) * 20;
                int slot = FreeSlot(account.Items, bag, Math.Min(bag + 20, account.BagCapacity));
                if (slot < 0)
                    slot = FreeSlot(account.Items, 0, account.BagCapacity);
                if (item == null || slot < 0)
                    return refused;
                box.Remove(item);
                account.Items.Add(Copy<BagItemData>(item, slot));
            }
            else if (operation == StorageOperationCode.Sort)
                SortBags(box, Convert.ToInt32(parameters[1]));
            else if (operation == StorageOperationCode.ItemFlagChange)
            {
                int uuid = new PetStorageItemData((Dictionary<object, object>)parameters[1]).Uuid;
                BagItemData item = box.Find(i => i.Uuid == uuid) ?? account.Items.Find(i => i.Uuid == uuid);
                if (item == null)
                    return refused;
                item.UserFlag = Convert.ToByte(parameters[2]);
                bags = !(item is PetStorageItemData);
            }
            else if (operation == StorageOperationCode.Discard)
            {
                int[] uuids = (int[])parameters[1];
                if (Array.Exists(uuids, uuid => !box.Exists(i => i.Uuid == uuid)))
                    return refused;
                box.RemoveAll(i => Array.IndexOf(uuids, i.Uuid) >= 0);
            }
            PetStorageSortItemResponse response = new PetStorageSortItemResponse { PetIndex = index, StorageItemList = box.ToArray(), BagItemList = bags ? account.Items.ToArray() : null };
            return Reply(OperationCode.StorageOperation, (byte)operation, Ok, response.GetPacket());
        }

        /// <summary>The first slot from..to-1 that no item holds, or -1.</summary>
        private static int FreeSlot(IEnumerable<BagItemData> items, int from, int to)
        {
            for (int slot = from; slot < to; slot++)
            {
                bool used = false;
                foreach (BagItemData item in items)
                    used |= item.Location == slot;
                if (!used)
                    return slot;
            }
            return -1;
        }

        /// <summary>The items of each bag whose bit is set, by item id, from the bag's first slot on.</summary>
        private static void SortBags<T>(List<T> items, int bagBits) where T : BagItemData
        {
            for (int bag = 0; bag < 8; bag++)
            {
                if ((bagBits & 1 << bag) == 0)
                    continue;
                List<T> inBag = items.FindAll(i => i.Location / 20 == bag);
                inBag.Sort((a, b) => a.Id != b.Id ? a.Id.CompareTo(b.Id) : a.Uuid.CompareTo(b.Uuid));
                for (int i = 0; i < inBag.Count; i++)
                    inBag[i].Location = bag * 20 + i;
            }
        }

        /// <summary>A copy of the item as a record of type T at slot location, not worn.</summary>
        private static T Copy<T>(BagItemData item, int location) where T : BagItemData, new()
        {
            T copy = new T();
            copy.SetValue(item.GetValue());
            copy.Location = location;
            copy.Equip = 0;
            return copy;
        }

        private static OperationResponse Reply(OperationCode code, byte subCode, short returnCode, Dictionary<byte, object> parameters)
        {
            return new OperationResponse { OperationCode = code, SubCode = subCode, ReturnCode = returnCode, Parameters = parameters };
        }
    }
}
