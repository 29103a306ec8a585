//服务器请求的结果
public enum WebCallBackType
{
    Success,
    NoConnect,
    /// <summary>
    /// WebManager reports this when no answer arrives within eight seconds.
    /// </summary>
    Timeout,
    Error
}
