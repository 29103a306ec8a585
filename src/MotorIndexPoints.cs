/*
 * Keeps a row of selection markers in step with MotorShowController's showIndex. Each frame it
 * compares its cached index with the controller's index and, when they differ, turns on only the
 * marker at that index. updateSelectedPoints hides every marker parent and then shows the first N,
 * where N is the number of motors allowed by the selected competition's limits. resetPoints shows
 * all parents again and re-anchors the child widgets.
 */
using UnityEngine;

public class MotorIndexPoints : MonoBehaviour {
    public static MotorIndexPoints instance;
    public MotorShowController showController;
    public GameObject[] SelectedPoints;

    /// <summary>
    /// -1 matches no marker, so the first check runs UpdateSelected whenever the controller's index
    /// is not -1.
    /// </summary>
    private int showIndex = -1;
    void Start()
    {
        Update();
    }
    void OnEnable()
    {
        Update();
    }
    public void Init()
    {
        // instance is set only here, so it stays null until Init is called.
        instance = this;
    }
	// Update is called once per frame
	void Update () 
    {
        UpdateCurrentMotor();
    }


    /// <summary>
    /// 切控制点
    /// </summary>
    public void updateSelectedPoints() 
    {
        int[] currentMotor = CommonUtil.getMotorsByPermission(GameData.selectedComp.limits);

        for (int i = 0; i < SelectedPoints.Length; i++)
        {
            SelectedPoints[i].transform.parent.gameObject.SetActive(false);
            SelectedPoints[i].SetActive (false);
        }
        //把选中的重新选上
        SelectedPoints[MotorShowController.instance.showIndex].SetActive(true);

        // Parents are shown by position, not by motor id: the first currentMotor.Length entries,
        // which must not exceed SelectedPoints.Length.
        for (int j = 0; j < currentMotor.Length; j++)
        {
            SelectedPoints[j].transform.parent.gameObject.SetActive(true);
        }
        // This redraws the markers only if showIndex changed; otherwise the marker activated above
        // stays on.
        UpdateCurrentMotor();
    }
    /// <summary>
    /// 恢复显示所有点
    /// </summary>
    public void resetPoints() 
    {
        for (int j = 0; j < SelectedPoints.Length; j++)
        {
            SelectedPoints[j].transform.parent.gameObject.SetActive(true);
        }
        // Resets the left anchor and makes each child widget recompute its anchors; every child
        // must have a UIWidget.
        GetComponent<UIWidget>().leftAnchor.Set(0.5f, -165f);
        foreach (Transform trans in gameObject.transform)
        {
            trans.gameObject.GetComponent<UIWidget>().UpdateAnchors();
        }
    }

    private void UpdateCurrentMotor()
    {
        if (showIndex != showController.showIndex)
        {
            showIndex = showController.showIndex;
            UpdateSelected();
        }
    }

    private void UpdateSelected()
    {
        for (int i = 0; i < SelectedPoints.Length; i++)
        {
            if (i == showIndex)
            {
                if (!SelectedPoints[i].activeSelf)
                {
                    SelectedPoints[i].SetActive(true);
                }
            }
            else
            {
                if (SelectedPoints[i].activeSelf)
                {
                    SelectedPoints[i].SetActive(false);
                }
            }
        }
    }
}
