using System.Collections.Generic;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// The diamond packs on sale, set in the inspector.
    /// </summary>
    public class DynamicDiamondController : MonoBehaviour
    {
        public static DynamicDiamondController instance;

        public List<DynamicDiamondData> diamondDatas = new List<DynamicDiamondData>();

        void Awake()
        {
            instance = this;
        }

        public DynamicDiamondData GetDiamondDataById(int id)
        {
            return diamondDatas.Find(d => d.id == id);
        }

        /// <summary>
        /// The smallest pack holding at least needCount diamonds, else the biggest pack.
        /// </summary>
        public DynamicDiamondData GetDiamondDataByNeedCount(int needCount)
        {
            DynamicDiamondData best = null;
            DynamicDiamondData biggest = null;
            foreach (DynamicDiamondData data in diamondDatas)
            {
                if (data.count >= needCount && (best == null || data.count < best.count))
                {
                    best = data;
                }
                if (biggest == null || data.count > biggest.count)
                {
                    biggest = data;
                }
            }
            return best ?? biggest;
        }
    }
}
