/*
 * Queues HTTP POSTs to the server named by the GAME_SERVER_URL environment variable and polls them
 * every frame. AddItem serializes the WebItem, adds the player's name as "U", starts a WWW request
 * and parks it in addList. Update moves parked requests into requestList, then finishes the ones
 * that are done or have passed the timeout. Each finished request's callback fills in the item
 * through Answer and calls item.Callback, so callbacks run on the main thread inside Update.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// Sends each WebItem to the game's server (GAME_SERVER_URL) as a POST of its JSON (form field
/// "data") and answers its Callback. With no server set the game is offline and every item
/// answers NoConnect at once.
/// </summary>
public class WebManager : MonoBehaviour
{
    private static WebManager ins;
    public static WebManager Ins
    {
        get
        {
            // Without an instance, the first access builds a GameObject whose Awake sets ins to
            // the same component. A WebManager awakened later replaces it.
            if (ins == null)
            {
                ins = new GameObject("WebManager").AddComponent<WebManager>();
            }
            return ins;
        }
    }

    public static string ServerUrl
    {
        get { return Environment.GetEnvironmentVariable("GAME_SERVER_URL"); }
    }

    public bool isShowLog;
    /// <summary>
    /// These are seconds of unscaled time, compared with request.startTime, so pausing
    /// Time.timeScale does not stop timeouts.
    /// </summary>
    float Timeout = 8f;
    List<WebRequest> addList = new List<WebRequest>();
    List<WebRequest> requestList = new List<WebRequest>();

    void Awake()
    {
        ins = this;
    }

    void Update()
    {
        float nowTime = Time.unscaledTime;
        // Requests added during a callback go to addList and are first checked on the next frame,
        // so requestList never changes under the loop except through its own RemoveAt calls.
        requestList.AddRange(addList);
        addList.Clear();
        int index = 0;
        while (index < requestList.Count)
        {
            WebRequest request = requestList[index];
            if (request.www.isDone)
            {
                // Index is not advanced after RemoveAt, because the next request has shifted into
                // this slot.
                requestList.RemoveAt(index);
                if (request.www.error != null)
                {
                    request.errMsg = request.www.error;
                }
                else if (request.www.bytes.Length == 0)
                {
                    // A finished request with no error but an empty body is treated as a failure.
                    request.errMsg = "empty answer";
                }
                else
                {
                    request.content = request.www.text;
                }
                request.www.Dispose();
                request.callback(request);
            }
            else if (nowTime > request.startTime + Timeout)
            {
                requestList.RemoveAt(index);
                request.errMsg = "timeout";
                request.www.Dispose();
                request.callback(request);
            }
            else
            {
                index++;
            }
        }
    }

    public void AddItem(WebItem item)
    {
        string url = ServerUrl;
        if (string.IsNullOrEmpty(url))
        {
            // With no server set, the callback runs synchronously, before AddItem returns.
            Answer(item, WebCallBackType.NoConnect, null, "no server");
            return;
        }
        // The player is named beside A, P and M, so the server knows whose profile it is.
        JObject body = JObject.FromObject(item);
        // If the profile has no username yet, the value saved under "UserName" is used, or an
        // empty string.
        body["U"] = UserAllInfo.allInfo.username ?? CommonUtil.GetDataString("UserName", string.Empty);
        string json = body.ToString(Formatting.None);
        if (isShowLog)
        {
            Debug.Log("WebManager send: " + json);
        }
        WWWForm form = new WWWForm();
        form.AddField("data", json);
        WWW www = new WWW(url, form);
        addList.Add(new WebRequest(www, request =>
        {
            if (isShowLog)
            {
                Debug.Log("WebManager answer " + item.A + ": " + (request.Success ? request.content : request.errMsg));
            }
            // Only the errMsg "timeout" set by Update maps to Timeout; any other error becomes
            // Error.
            Answer(item, request.Success ? WebCallBackType.Success : (request.errMsg == "timeout" ? WebCallBackType.Timeout : WebCallBackType.Error), request.content, request.errMsg);
        }));
    }

    void Answer(WebItem item, WebCallBackType type, string content, string error)
    {
        item.CallBackType = type;
        item.Success = type == WebCallBackType.Success;
        item.content = content;
        item.errorCode = error;
        if (item.Callback != null)
        {
            item.Callback(item);
        }
    }
}
