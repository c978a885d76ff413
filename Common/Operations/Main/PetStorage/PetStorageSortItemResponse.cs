using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Garnorex.Photon.UnityHash;
using Toram.Common.Items;

namespace Toram.Common.Operations.Main.PetStorage
{
    /// <summary>
    /// The reply to a storage operation (its sort and the others): the pet's index, the items of its
    /// box and, when the operation moved items to or from the bags, the bags' items (else null).
    /// </summary>
    public class PetStorageSortItemResponse : PacketBase
    {
        public byte PetIndex { get; set; }
        public PetStorageItemData[] StorageItemList { get; set; } = new PetStorageItemData[0];
        public BagItemData[] BagItemList { get; set; }

        public PetStorageSortItemResponse()
        {
        }

        public PetStorageSortItemResponse(Dictionary<byte, object> parameters) : base(parameters)
        {
        }

        public override byte Code { get { return (byte)OperationCode.StorageOperation; } }

        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            try
            {
                PetIndex = Convert.ToByte(parameters[0]);
                StorageItemList = UnityHashBase.GetArray<PetStorageItemData>((Dictionary<object, object>)parameters[1]) ?? new PetStorageItemData[0];
                BagItemList = parameters.ContainsKey(2) ? UnityHashBase.GetArray<BagItemData>((Dictionary<object, object>)parameters[2]) ?? new BagItemData[0] : null;
                return true;
            }
            catch (Exception e)
            {
                SetErrorMessage("PetStorageSortItemResponse: " + e.Message);
                return false;
            }
        }

        public override Dictionary<byte, object> GetPacket()
        {
            Dictionary<byte, object> packet = new Dictionary<byte, object> { { 0, PetIndex }, { 1, UnityHashBase.GetUnityHash(StorageItemList) } };
            if (BagItemList != null)
                packet[2] = UnityHashBase.GetUnityHash(BagItemList);
            return packet;
        }
    }
}
