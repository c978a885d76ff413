/// <summary>
/// A request kept to be sent again after the connection to the server is made anew: Type and
/// SubCode name its operation, Invoke sends it once more on the engine, Cancel drops it.
/// </summary>
public interface IReconnectionSubData
{
    Toram.Common.OperationCode Type { get; }
    byte SubCode { get; }
    void Invoke(Toram.Client.Game engine);
    void Cancel();
}
