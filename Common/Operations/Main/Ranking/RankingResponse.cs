/*
 * Carries one ranking board: its rows under entry 0, then the player's current rank under entry 1
 * and best rank under entry 2. Each row is a RankingData record, converted between a byte-keyed
 * dictionary and typed fields.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Garnorex.Photon.UnityHash;
using Toram.Common.Events.Data;

namespace Toram.Common.Operations.Main.Ranking
{
    /// <summary>The reply to a ranking request: the board's rows, the player's rank and best rank (0: none).</summary>
    public class RankingResponse : PacketBase
    {
        public RankingData[] Rows { get; set; } = new RankingData[0];
        public int MyRank { get; set; }
        public int BestRank { get; set; }

        public RankingResponse()
        {
        }

        public RankingResponse(Dictionary<byte, object> parameters) : base(parameters)
        {
        }

        public override byte Code { get { return (byte)OperationCode.RankingOperation; } }

        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            try
            {
                // A null result from GetArray becomes an empty array, so an empty board reads as
                // zero rows.
                Rows = UnityHashBase.GetArray<RankingData>((Dictionary<object, object>)parameters[0]) ?? new RankingData[0];
                // A null rank entry converts to 0, the same value that means no rank.
                MyRank = Convert.ToInt32(parameters[1]);
                BestRank = Convert.ToInt32(parameters[2]);
                return true;
            }
            catch (Exception e)
            {
                SetErrorMessage("RankingResponse: " + e.Message);
                return false;
            }
        }

        public override Dictionary<byte, object> GetPacket()
        {
            return new Dictionary<byte, object> { { 0, UnityHashBase.GetUnityHash(Rows) }, { 1, MyRank }, { 2, BestRank } };
        }
    }
}
