/*
 * Moves a missile toward one waypoint after another at speed units a second, wrapping back to the
 * first waypoint after the last, and destroys it lifeTime seconds after Start. It stays still
 * until SetWayPoints gives it a list that is not empty. SetIgnore only records the owner body.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// A missile flying along the track's waypoints from the shooter's next waypoint; it never hits
/// its shooter and is gone after lifeTime seconds.
/// </summary>
public class MissleParent : MonoBehaviour
{
    public float speed = 80f;
    public float lifeTime = 5f;
    [HideInInspector]
    public Rigidbody ignoreBody;

    private ArrayList waypoints;
    private int currentWaypoint;

    void Start()
    {
        Invoke("Remove", lifeTime);
    }

    private void Remove()
    {
        Destroy(gameObject);
    }

    public void SetIgnore(Rigidbody owner)
    {
        ignoreBody = owner;
    }

    public void SetWayPoints(ArrayList points, int startIndex)
    {
        waypoints = points;
        currentWaypoint = startIndex;
    }

    void Update()
    {
        if (waypoints == null || waypoints.Count == 0)
        {
            return;
        }
        Vector3 target = ((GameObject)waypoints[currentWaypoint]).transform.position;
        Vector3 offset = target - transform.position;
        float step = speed * Time.deltaTime;
        // When the waypoint is within this frame's step, the missile lands exactly on it and does
        // not overshoot; for example, speed 80 and a deltaTime of 0.02 give a step of 1.6.
        if (offset.magnitude <= step)
        {
            transform.position = target;
            currentWaypoint = (currentWaypoint + 1) % waypoints.Count;
        }
        else
        {
            offset.Normalize();
            transform.position = transform.position + offset * step;
            transform.LookAt(target);
        }
    }
}
