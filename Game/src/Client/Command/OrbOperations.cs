/*
 * Builds each orb-service request, filling only the fields its sub-code uses. GetOrbNum and
 * ServicePrice raise InitOrbService, and the four purchases raise ServicePriceBuy. Every method
 * goes through Send, which raises the flag and then sends the packet.
 */
using Toram.Common;
using Toram.Common.Operations.Main.Orb;
using Toram.Common.Orbs;

namespace Toram.Client.Command
{
    /// <summary>
    /// The orb-service requests as they go out: each raises OrbManager's connect flag for it, which
    /// its reply clears, and sends the item operation under its sub-code.
    /// </summary>
    public static class OrbOperations
    {
        public static void GetOrbNum(Game engine)
        {
            Send(engine, ItemOperationCode.GetOrbNum, OrbManager.ConnectFlag.InitOrbService, new OrbServiceRequest());
        }

        public static void ServicePrice(Game engine, OrbServiceType type)
        {
            // This uses the same flag as GetOrbNum, so the price query and the orb-count query
            // share one connecting state.
            Send(engine, ItemOperationCode.ServicePrice, OrbManager.ConnectFlag.InitOrbService, new OrbServiceRequest { ServiceType = type });
        }

        public static void ServiceBuyItemBagSlot(Game engine, int orbNum)
        {
            Send(engine, ItemOperationCode.ServiceBuyItemBagSlot, OrbManager.ConnectFlag.ServicePriceBuy, new OrbServiceRequest { OrbNum = orbNum });
        }

        public static void ServiceBuyFavoriteWarpPoint(Game engine)
        {
            Send(engine, ItemOperationCode.ServiceBuyFavoriteWarpPoint, OrbManager.ConnectFlag.ServicePriceBuy, new OrbServiceRequest());
        }

        public static void ServiceBuyComboPoint(Game engine, int orbNum)
        {
            Send(engine, ItemOperationCode.ServiceBuyComboPoint, OrbManager.ConnectFlag.ServicePriceBuy, new OrbServiceRequest { OrbNum = orbNum });
        }

        /// <summary>
        /// Of the requests here, only this one sends two values: the special id and the orb count.
        /// </summary>
        public static void ServiceBuySpecialQuestTime(Game engine, long specialId, int orbNum)
        {
            Send(engine, ItemOperationCode.ServiceBuySpecialQuestTime, OrbManager.ConnectFlag.ServicePriceBuy, new OrbServiceRequest { SpecialId = specialId, OrbNum = orbNum });
        }

        private static void Send(Game engine, ItemOperationCode code, OrbManager.ConnectFlag flag, OrbServiceRequest request)
        {
            // The flag is raised before sending. Game never runs a handler inside Send, so the
            // reply that clears the flag cannot be handled before the flag is set.
            Singleton<OrbManager>.Instance.StartConnect(flag);
            engine.Send(OperationCode.ItemOperation, (byte)code, request.GetPacket());
        }
    }
}
