/*
 * Spins the object each frame by animationSpeed degrees about the axis chosen by axisnType, in
 * local space as Transform.Rotate does by default; the speed is per frame, so the spin rate
 * follows the frame rate.
 */
using UnityEngine;

public class RotationAnimation : MonoBehaviour {
   public  AxisnType axisnType;
   public  float animationSpeed =1;
   private Vector3 tempAngle;
	void Update () {
       switch (axisnType)
       {
           case AxisnType.x:
               tempAngle=new Vector3(animationSpeed,0,0);
               break;
           case AxisnType.y:
               tempAngle=new Vector3(0,animationSpeed,0);
               break;
           case AxisnType.z:
               tempAngle=new Vector3(0,0,animationSpeed);
               break;
       }
       this.transform.Rotate(tempAngle);
	}
}
