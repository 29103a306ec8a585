/*
 * Defines the message sent to the server and a wrapper that tracks one WWW download. WebItem
 * serializes only A, P and M, and its JsonIgnore fields carry the callback and the outcome on the
 * client side. WebRequest records its creation time and treats a null errMsg as success.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

//定义和服务器通信的协议
[Serializable]
public class WebItem
{
    public string A;
    public JArray P;
    public string M;
    
    [JsonIgnore]
    public Action<WebItem> Callback;
    [JsonIgnore]
    public bool Success;
    [JsonIgnore]
    public WebCallBackType CallBackType;
    [JsonIgnore]
    public string content;
    [JsonIgnore]
    public string errorCode;
}

public class WebRequest
{
    public WWW www;
    public float startTime;
    public Action<WebRequest> callback;
    /// <summary>
    /// content starts empty rather than null, so reading it after a failure gives an empty string.
    /// </summary>
    public string content = string.Empty;
    public string errMsg;//不为null则失败

    public WebRequest(WWW www, Action<WebRequest> callback)
    {
        startTime = Time.unscaledTime;
        this.www = www;
        this.callback = callback;
    }
    //必须先判断success再获取数据
    public bool Success { get { return errMsg == null; } }
}
