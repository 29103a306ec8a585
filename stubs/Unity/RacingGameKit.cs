// Stand-in for RacingGameKit (the racing asset): components holding the race figures the game reads.
using UnityEngine;

namespace RacingGameKit
{
    public partial class RacerDetail
    {
        public float RacerDistance;
        public int RacerStanding;
    }

    public partial class Racer_Register : MonoBehaviour
    {
        public RacerDetail RacerDetail = new RacerDetail();
        public Transform ClosestDP;
        public bool IsRacerStarted;
        public bool IsRacerFinished;

        public int RacerStanding
        {
            get { return RacerDetail.RacerStanding; }
            set { RacerDetail.RacerStanding = value; }
        }
    }

    public partial class Race_Manager : MonoBehaviour
    {
        public GameObject DistanceTransformContainer;
    }
}
