/*
 * Keeps the current notices and decides which dialog to show when notices are requested.
 * UpdateData reloads each notice's isNew flag from storage keyed by its id, and the count methods
 * read the array. GetNotice checks the connection, asks Interface for the newest notice ID and,
 * when needed, the full notice info, and reads hasNotice, hasNewNotice and noticeDatas in the
 * callbacks. isWaiting decides whether failures and empty results are shown to the user or passed
 * over silently.
 */
using UnityEngine;
using Newtonsoft.Json;
using System;

namespace UI
{
    [Serializable]
    public class NoticeData
    {
        public string id;
        public string noticeHeader;
        public string noticeContent;
        /// <summary>
        /// isNew is excluded from the JSON, so a deserialized notice starts as true until
        /// UpdateData reads its stored flag.
        /// </summary>
        [JsonIgnore]
        public bool isNew = true;
    }

    public class NoticeController : MonoBehaviour
    {
        public static NoticeController instance;

        public NoticeData[] noticeDatas;//公告数据
        public bool hasNotice = false;//是否有服务器推送的关于动态banner

        public string newNotice = string.Empty;//记录最新通告

        public string tempNotice = string.Empty;//临时记录

        public bool hasNewNotice = true;//是否获得新的通告

        public string selectedID = string.Empty;//选中的通告ID

        void Awake()
        {
            // Set in Awake so that other components can use it from their Start.
            instance = this;
        }

        public void UpdateData()
        {
            if (noticeDatas == null)
                return;
            for (int i = 0; i < noticeDatas.Length; i++)
            {
                // The storage key joins the id between two literals, so id "12" gives
                // "Notice12New".
                noticeDatas[i].isNew = CommonUtil.GetDataBool("Notice" + noticeDatas[i].id + "New", true);
            }
        }

        public int GetNoticeCount()
        {
            return noticeDatas == null ? 0 : noticeDatas.Length;
        }

        public int GetNewNoticeCount()
        {
            int count = 0;
            if (noticeDatas != null)
            {
                for (int i = 0; i < noticeDatas.Length; i++)
                {
                    if (noticeDatas[i].isNew)
                        ++count;
                }
            }
            return count;
        }

        /// <summary>
        /// With isWaiting false, failures and empty results show nothing, but notices that were
        /// found still open NoticeInfo.
        /// </summary>
        public void GetNotice(bool isWaiting)
        {
            if (!Interface.isNetworkConnected())
            {
                if (!isWaiting)
                    return;

                DialogRootController.instance.ShowDialog(DialogType.NoConnection);
            }
            else
            {
                Interface.GetNewNoticeID(isWaiting, getNewNoticeID =>
                {
                    if (getNewNoticeID)
                    {
                        // If hasNotice is still false after the ID request, there is nothing to
                        // show.
                        if (!NoticeController.instance.hasNotice)
                        {
                            if (isWaiting)
                            {
                                DialogRootController.instance.ShowDialog(DialogType.NoneOfNoticeInfo);
                            }
                            return;
                        }

                        // Full info is fetched only when hasNewNotice is true; otherwise
                        // NoticeInfo opens with the data already held, even when isWaiting is
                        // false.
                        if (instance.hasNewNotice)
                        {
                            Interface.GetNoticeInfo(isWaiting, getNoticeInfo =>
                            {
                                if (getNoticeInfo)
                                {
                                    // An empty list after a successful fetch counts as having no
                                    // notices, not as an error.
                                    if (NoticeController.instance.GetNoticeCount() > 0)
                                    {
                                        DialogRootController.instance.ShowDialog(DialogType.NoticeInfo);
                                    }
                                    else if (isWaiting)
                                    {
                                        DialogRootController.instance.ShowDialog(DialogType.NoneOfNoticeInfo);
                                    }
                                }
                                else if (isWaiting)
                                {
                                    // A failure at either request step is reported as a timeout.
                                    DialogRootController.instance.ShowDialog(DialogType.Timeout);
                                }
                            });
                        }
                        else
                        {
                            DialogRootController.instance.ShowDialog(DialogType.NoticeInfo);
                        }
                    }
                    else if (isWaiting)
                    {
                        DialogRootController.instance.ShowDialog(DialogType.Timeout);
                    }
                });
            }
        }
    }
}
