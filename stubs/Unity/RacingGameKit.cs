// Stand-in for RacingGameKit (the racing asset): the race manager measures each racer along the distance points (its
// distance, closest point and standing) and marks it finished at the last point; the register holds those figures.
using System.Collections.Generic;
using System.Linq;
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
        public bool IsRaceStarted;
        readonly List<Racer_Register> finished = new List<Racer_Register>();

        public void StartRace()
        {
            IsRaceStarted = true;
        }

        void Update()
        {
            Transform[] points = DistanceTransformContainer.GetComponentsInChildren<Transform>().Skip(1).ToArray();
            List<Racer_Register> racers = FindObjectsOfType<Racer_Register>().ToList();
            foreach (Racer_Register r in racers.Where(r => !r.IsRacerFinished))
            {
                r.IsRacerStarted = IsRaceStarted;
                int i = 0;
                for (int k = 1; k < points.Length; k++)
                {
                    if (Vector3.Distance(points[k].position, r.transform.position) < Vector3.Distance(points[i].position, r.transform.position))
                    {
                        i = k;
                    }
                }
                r.ClosestDP = points[i];
                int from = i == points.Length - 1 ? i - 1 : i;
                float along = 0;
                for (int k = 0; k < i; k++)
                {
                    along += Vector3.Distance(points[k].position, points[k + 1].position);
                }
                Vector3 direction = (points[from + 1].position - points[from].position).normalized;
                r.RacerDetail.RacerDistance = along + Vector3.Dot(r.transform.position - points[i].position, direction);
                if (IsRaceStarted && i == points.Length - 1 && Vector3.Dot(r.transform.position - points[i].position, direction) >= 0)
                {
                    r.IsRacerFinished = true;
                    finished.Add(r);
                }
            }
            racers = racers.OrderBy(r => r.IsRacerFinished ? finished.IndexOf(r) : int.MaxValue).ThenByDescending(r => r.RacerDetail.RacerDistance).ToList();
            for (int k = 0; k < racers.Count; k++)
            {
                racers[k].RacerStanding = k + 1;
            }
        }
    }
}
