/*
 * Runs queued WWW requests and hands each one to its callback once it finishes or times out.
 * SendRequest wraps a new WWW in a CommItem and stages it in addList. Every Update moves the
 * staged items into requestList and checks each of them; finished or expired items are removed,
 * disposed and passed to their callback with either content or errMsg set. ins is assigned in
 * Start, so it is null before then.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class NetComm : MonoBehaviour
{
    public static NetComm ins;
    float Timeout = 8f;
    List<CommItem> addList = new List<CommItem>();
    List<CommItem> requestList = new List<CommItem>();

    void Start()
    {
        // Static reference to the running component; a later NetComm overwrites it.
        ins = this;
    }
    // Update is called once per frame
    void Update()
    {
        float nowTime = Time.unscaledTime;
        // Requests sent from inside a callback land in addList and join requestList only on the
        // next frame, so nothing is added to the list while it is being walked.
        requestList.AddRange(addList);
        addList.Clear();
        int index = 0;
        // index advances only when an item stays; after RemoveAt, the next item moves into the
        // same index.
        while (index < requestList.Count)
        {
            CommItem item = requestList[index];

            if (item.www.isDone)
            {
                Debug.Log(item.www.text);
                requestList.RemoveAt(index);
                // A transport error takes precedence, an empty body counts as a failure, and only
                // a non-empty successful body sets content.
                if (item.www.error != null)
                {
                    item.errMsg = item.www.error;
                }
                else if (item.www.bytes.Length == 0)
                {
                    item.errMsg = "网络返回数据为空……";
                }
                else
                {
                    item.content = item.www.text;
                }
                item.www.Dispose();
                if (item.callback != null)
                {
                    item.callback(item);
                }
            }
            else if (nowTime > item.startTime + Timeout)
            {
                requestList.RemoveAt(index);
                item.errMsg = "网络请求超时";
                item.www.Dispose();
                if (item.callback != null)
                {
                    item.callback(item);
                }
            }
            else
            {
                index++;
            }
        }
    }

    public void SendRequest(string url, Action<CommItem> callback)
    {
        if (url != null)
        {
            // A null url is ignored, so its callback is never called.
            WWW data = new WWW(url);
            CommItem item = new CommItem(data, callback);
            addList.Add(item);
        }
    }
    public void SendRequest(string url, WWWForm data, Action<CommItem> callback)
    {
        Debug.Log("SendMessage");
        if (url != null)
        {
            WWW Wdata = new WWW(url, data);
            CommItem item = new CommItem(Wdata, callback);
            addList.Add(item);
        }
        Debug.Log(addList.Count);
    }
}

public class CommItem
{
    public WWW www;
    public float startTime;
    public Action<CommItem> callback;
    public string content;
    public string errMsg;//不为null则失败


    public CommItem(WWW w, Action<CommItem> cb)
    {
        // The timeout clock starts when SendRequest builds the item, not when the item joins
        // requestList.
        startTime = Time.unscaledTime;
        this.www = w;
        this.callback = cb;
    }
    //必须先判断success再获取数据
    public bool success { get { return errMsg == null; } }
}
