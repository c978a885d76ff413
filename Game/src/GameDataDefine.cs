//=====================================================================================================================
//	ゲーム内で保持している情報
//=====================================================================================================================
//  オーブ関連
//=====================================================================================================================
/// <summary>
/// Chức năng hỗ trợ オーブ đã login một lần.
/// </summary>
public class OrbServiceBuyComboPointReconnectionData : IReconnectionSubData
{
    private int orbNum;

    /// <summary>
    /// Queued for resending after a reconnect. Type and SubCode identify the item operation being
    /// repeated.
    /// </summary>
    public OrbServiceBuyComboPointReconnectionData(int orbNum)
    {
        this.orbNum = orbNum;
    }

    public Toram.Common.OperationCode Type { get { return Toram.Common.OperationCode.ItemOperation; } }
    public byte SubCode { get { return (byte)Toram.Common.ItemOperationCode.ServiceBuyComboPoint; } }

    /// <summary>
    /// Không safe nhưng gửi lại.
    /// </summary>
    public void Invoke(Toram.Client.Game engine)
    {
        // Resends the purchase with the orbNum stored at construction.
        Toram.Client.Command.OrbOperations.ServiceBuyComboPoint(engine, orbNum);
    }

    /// <summary>
    /// Takes no action; there is no local state to roll back.
    /// </summary>
    public void Cancel()
    {
    }
}
//-------------------------------------------------
/// <summary>
/// Chức năng hỗ trợ オーブ đã login một lần.
/// </summary>
public class OrbServiceBuySpecialQuestReconnectionData : IReconnectionSubData
{
    private int orbNum;
    private long specialId;

    /// <summary>
    /// Both values are kept only to resend the request after a reconnect.
    /// </summary>
    public OrbServiceBuySpecialQuestReconnectionData(int orbNum, long specialId)
    {
        this.orbNum = orbNum;
        this.specialId = specialId;
    }

    public Toram.Common.OperationCode Type { get { return Toram.Common.OperationCode.ItemOperation; } }
    public byte SubCode { get { return (byte)Toram.Common.ItemOperationCode.ServiceBuyComboPoint; } }

    /// <summary>
    /// Không safe nhưng gửi lại.
    /// </summary>
    public void Invoke(Toram.Client.Game engine)
    {
        // specialId goes first here, the reverse of the constructor order.
        Toram.Client.Command.OrbOperations.ServiceBuySpecialQuestTime(engine, specialId, orbNum);
    }

    public void Cancel()
    {
    }
}
//-------------------------------------------------
/// <summary>
/// Chức năng hỗ trợ オーブ đã login một lần.
/// </summary>
public class OrbServiceBuyWorldChatReconnectionData : IReconnectionSubData
{
    private int orbNum;

    public OrbServiceBuyWorldChatReconnectionData(int orbNum)
    {
        this.orbNum = orbNum;
    }

    public Toram.Common.OperationCode Type { get { return Toram.Common.OperationCode.ItemOperation; } }
    public byte SubCode { get { return (byte)Toram.Common.ItemOperationCode.ServiceBuyComboPoint; } }

    /// <summary>
    /// Không safe nhưng gửi lại.
    /// </summary>
    public void Invoke(Toram.Client.Game engine)
    {
        Toram.Client.Command.OrbOperations.ServiceBuyComboPoint(engine, orbNum);
    }

    public void Cancel()
    {
    }
}
//=====================================================================================================================
//	back end
//=====================================================================================================================
public class U8LoginResult
{
    /// <summary>
    /// Plain holder for the channel login result. String fields stay null until set.
    /// </summary>
    public U8LoginResult() { }
    public bool isSuc { get; set; }

    public bool isSwitchAccount { get;set; }
    /// <summary>
    /// 渠道正常登陆成功后 获取的 回调值，用做查询玩家信息的唯一标识
    /// </summary>
    public string userID { get; set; }

    public string sdkUserID { get; set; }
    /// <summary>
    /// 渠道返回唯一用户标识
    /// </summary>
    public string username { get; set; }

    public string sdkUsername { get; set; }
    /// <summary>
    /// 用户Token
    /// </summary>
    public string token { get; set; }
}

//=====================================================================================================================
//	store
//=====================================================================================================================
public class U8PayParams
{
    /// <summary>
    /// Plain holder for a channel payment request. price is an int, so only whole units are
    /// possible, and unset string fields stay null.
    /// </summary>
    public U8PayParams() { }
    /// <summary>
    /// 目前暂时传入商品ID的方式
    /// 道具ID
    /// </summary>
    public string productId { get; set; }
    /// <summary>
    /// 商品名称
    /// </summary>
    public string productName { get; set; }
    // 商品描述
    public string productDesc { get; set; }
    /// <summary>
    /// 单价(以元为单位)
    /// </summary>
    public int price { get; set; }
    /// <summary>
    /// 购买数量
    /// </summary>
    public int buyNum { get; set; }
    /// <summary>
    /// 货币数量
    /// </summary>
    public int coinNum { get; set; } 
    /// <summary>
    /// 区服ID
    /// </summary>
    public string serverId { get; set; }

    /// <summary>
    /// 区服名称
    /// </summary>
    public string serverName { get; set; }
    /// <summary>
    /// 角色ID
    /// </summary>
    public string roleId { get; set; }

    /// <summary>
    /// 角色名称
    /// </summary>
    public string roleName { get; set; }

    /// <summary>
    /// 角色当前等级
    /// </summary>
    public int roleLevel { get; set; }
   




    /// <summary>
    /// 支付回调地址
    /// </summary>
    public string payNotifyUrl { get; set; }

    /// <summary>
    /// 用户角色VIP等级
    /// </summary>
    public string vip { get; set; }
    /// <summary>
    /// 透传字段:需要特殊透传的信息如 透传参数
    /// </summary>
    public string extension { get; set; }
}
