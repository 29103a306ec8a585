using UnityEngine;

namespace UI
{
    /// <summary>
    /// The notice dialog: the notices' headers (the selected one marked, unseen ones tagged NEW)
    /// and the selected notice's text. Showing a notice marks it seen.
    /// </summary>
    public class NoticeInfoDialog : MonoBehaviour
    {
        public UILabel labTitles;
        public UILabel labHeader;
        public UILabel labContent;

        void OnEnable()
        {
            Select(0);
        }

        /// <summary>A header's button: shows that notice.</summary>
        public void Select(int index)
        {
            NoticeController nc = NoticeController.instance;
            if (index < 0 || index >= nc.GetNoticeCount())
                return;
            NoticeData notice = nc.noticeDatas[index];
            nc.selectedID = notice.id;
            notice.isNew = false;
            CommonUtil.SetDataBool("Notice" + notice.id + "New", false);
            labHeader.text = notice.noticeHeader;
            labContent.text = notice.noticeContent;
            labTitles.text = string.Empty;
            foreach (NoticeData item in nc.noticeDatas)
            {
                labTitles.text += (item.id == nc.selectedID ? "> " : "") + item.noticeHeader + (item.isNew ? " NEW" : "") + "\n";
            }
        }
    }
}
