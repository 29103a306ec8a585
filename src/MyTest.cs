/*
 * Test component that, from the Inspector context menu, puts one entry in an enum-keyed dictionary
 * and logs its JSON form.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using UnityEngine;
public class MyTest : MonoBehaviour
{
    Dictionary<LotteryAwardType,int> lDIc = new Dictionary<LotteryAwardType, int>();
    int index = 1;
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
        }
    }
    [ContextMenu("test")]
    void Mytest()
    {
        lDIc[LotteryAwardType.Diamond] = 1;
        Debug.Log(JsonConvert.SerializeObject(lDIc));
    }
}
