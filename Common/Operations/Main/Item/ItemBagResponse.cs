/*
 * Carries the whole item list of the bags under entry 0, turned into BagItemData objects on read
 * and back into dictionaries on write.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Garnorex.Photon.UnityHash;
using Toram.Common.Items;

namespace Toram.Common.Operations.Main.Item
{
    /// <summary>The reply to an operation on the bags (sort, discard, equip): the bags' items now.</summary>
    public class ItemBagResponse : PacketBase
    {
        public BagItemData[] Items { get; set; } = new BagItemData[0];

        public ItemBagResponse()
        {
        }

        public ItemBagResponse(Dictionary<byte, object> parameters) : base(parameters)
        {
        }

        /// <summary>
        /// ItemOperation is shared with OrbNumResponse and OrbServiceRequest, so the operation code
        /// alone does not tell these packets apart.
        /// </summary>
        public override byte Code { get { return (byte)OperationCode.ItemOperation; } }

        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            try
            {
                // A null result from GetArray becomes an empty array, matching the empty default,
                // so Items is not null after a successful read.
                Items = UnityHashBase.GetArray<BagItemData>((Dictionary<object, object>)parameters[0]) ?? new BagItemData[0];
                return true;
            }
            catch (Exception e)
            {
                SetErrorMessage("ItemBagResponse: " + e.Message);
                return false;
            }
        }

        public override Dictionary<byte, object> GetPacket()
        {
            return new Dictionary<byte, object> { { 0, UnityHashBase.GetUnityHash(Items) } };
        }
    }
}
