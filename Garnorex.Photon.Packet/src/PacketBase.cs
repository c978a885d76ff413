/*
 * Base for packets that are built from and turned back into a byte-keyed parameter dictionary,
 * with subclasses supplying SetValue, GetPacket and Code. Both constructors start the packet
 * valid, and SetErrorMessage records a message and the validity flag together.
 */
using System.Collections.Generic;

namespace Garnorex.Photon.Packet
{
    /// <summary>
    /// Photonパケットを管理するクラス
    /// </summary>
    public abstract class PacketBase
    {
        public bool IsValid { get; protected set; }
        private string errorMessage;

        public PacketBase()
        {
            IsValid = true;
        }

        public PacketBase(Dictionary<byte, object> parameters)
        {
            IsValid = true;
            // IsValid is set before this call so that an error recorded inside SetValue stays, and
            // SetValue's returned bool is dropped here.
            SetValue(parameters);
        }

        /// <summary>
        /// パラメータ値からパケットを構築する
        /// </summary>
        /// <param name="parameters">パラメータ値</param>
        /// <returns>成否</returns>
        public abstract bool SetValue(Dictionary<byte, object> parameters);

        /// <summary>
        /// パケットからパラメータ値を取得する
        /// </summary>
        /// <returns>パラメータ値</returns>
        public abstract Dictionary<byte, object> GetPacket();

        public abstract byte Code { get; }

        protected void SetErrorMessage(string errorMessage)
        {
            // Marks the packet invalid.
            SetErrorMessage(false, errorMessage);
        }

        protected void SetErrorMessage(bool valid, string errorMessage)
        {
            IsValid = valid;
            this.errorMessage = errorMessage;
        }

        public string GetErrorMessage()
        {
            // Null becomes an empty string when no error was recorded.
            return errorMessage ?? string.Empty;
        }

        public static int getRefSize()
        {
            return 0;
        }
        public static string getCacheTypeName()
        {
            return "None";
        }
    }
}
