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
using Toram.Common.Operations.Main.Orb;
using Toram.Common.Operations.Main.Pet;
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
            }
            if (code == OperationCode.PetOperation && (PetOperationCode)subCode == PetOperationCode.GetList)
                return Reply(code, subCode, Ok, new PetListResponse { Pets = account.Pets.ToArray() }.GetPacket());
            if (code == OperationCode.PetOperation)
                return ChangePet((PetOperationCode)subCode, Convert.ToByte(parameters[0]));
            if (code == OperationCode.RankingOperation)
                return Reply(code, subCode, Ok, Ranking((RankingOperationCode)subCode, Convert.ToInt32(parameters[0])));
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
                if (!account.PetRewards.TryGetValue(index, out rewards))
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

        private static OperationResponse Reply(OperationCode code, byte subCode, short returnCode, Dictionary<byte, object> parameters)
        {
            return new OperationResponse { OperationCode = code, SubCode = subCode, ReturnCode = returnCode, Parameters = parameters };
        }
    }
}
