using System;
using UnityEngine;

public class MotorCameraController : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake, so the most recently awakened controller is the one reached through this
	/// field.
	/// </summary>
	public static MotorCameraController instance;

	public GameObject motor;

	public GameObject FullPos;

	public GameObject HalfPos;

	public GameObject ShowPos;

	public GameObject CompSummeryPos;

	public GameObject CompDetailPos;

	public GameObject CompListPos;

	public float SpeedX = 10f;

	public float SpeedLimitX = 300f;

	public float SpeedY = 10f;

	public float SpeedLimitY = 150f;

	public float Damping = 0.95f;

	public float limitAngleMin = 5f;

	public float limitAngleMax = 60f;

	/// <summary>
	/// Orbit speeds in degrees per second, passed to RotateAround. They persist between frames so
	/// the orbit keeps coasting and slows under Damping after the button is released.
	/// </summary>
	private float vx;

	private float vy;

	/// <summary>
	/// A zero value means no drag is in progress. The first pressed frame only records the position
	/// and does not move the camera.
	/// </summary>
	private Vector3 touchPos = Vector3.zero;

	public TweenPosition tweenPosition;

	public TweenRotation tweenRotation;

	public ReflectionFx reflectionFx;

	public Camera MotorPromoCamera;

	private MenuType currentType;

	/// <summary>
	/// The last preset pose chosen by Update. HideMotorPromo returns to it. MOTOR_VIEW leaves it
	/// unchanged.
	/// </summary>
	private GameObject tempPos;

	private void Awake()
	{
		instance = this;
	}

	private void Update()
	{
		// Runs only when the menu type changes, so each tween starts once per change instead of
		// restarting every frame.
		if (MenuRootController.instance.currentType() != currentType)
		{
			currentType = MenuRootController.instance.currentType();
			switch (currentType)
			{
			case MenuType.MAIN:
				ShowByPos(FullPos);
				tempPos = FullPos;
				break;
			case MenuType.GARAGE:
				ShowByPos(ShowPos);
				tempPos = ShowPos;
				break;
			// No tween starts here, so the camera keeps its current pose and the user orbits it by
			// hand below.
			case MenuType.MOTOR_VIEW:
				GameData.isFromMotorView = true;
				break;
			case MenuType.COMPETITIONSUMMARY:
				ShowByPos(CompSummeryPos);
				tempPos = CompSummeryPos;
				break;
			case MenuType.COMPETITIONDETAILS:
				ShowByPos(CompDetailPos);
				tempPos = CompDetailPos;
				break;
			case MenuType.COMPETITIONLIST:
				ShowByPos(CompListPos);
				tempPos = CompListPos;
				break;
			case MenuType.MATCH_PALYER:
				ShowByPos(ShowPos);
				tempPos = ShowPos;
				break;
			case MenuType.MUITYPLAY_RECORD:
				ShowByPos(ShowPos);
				tempPos = ShowPos;
				break;
			case MenuType.MUILTY_PLAYER:
				ShowByPos(CompSummeryPos);
				tempPos = CompSummeryPos;
				break;
			default:
				ShowByPos(HalfPos);
				tempPos = HalfPos;
				break;
			}
		}
		if (currentType == MenuType.MOTOR_VIEW)
		{
			if (Input.GetMouseButton(0))
			{
				if (touchPos == Vector3.zero)
				{
					touchPos = Input.mousePosition;
				}
				else
				{
					Vector3 mousePosition = Input.mousePosition;
					// For example, a 3 px drag to the right with SpeedX 10 gives vx = 30. The
					// vertical speed has its sign flipped by negating SpeedY, and both speeds are
					// then clamped to their limits.
					vx = (mousePosition.x - touchPos.x) * SpeedX;
					vy = (mousePosition.y - touchPos.y) * (0f - SpeedY);
					touchPos = mousePosition;
					if (Mathf.Abs(vx) > SpeedLimitX)
					{
						vx = Mathf.Sign(vx) * SpeedLimitX;
					}
					if (Mathf.Abs(vy) > SpeedLimitY)
					{
						vy = Mathf.Sign(vy) * SpeedLimitY;
					}
				}
			}
			else
			{
				touchPos = Vector3.zero;
				// Damping is applied once per frame. At 0.95, the speed falls to about 36% after
				// 20 frames.
				vx *= Damping;
				vy *= Damping;
			}
			Vector3 offset = base.transform.position - motor.transform.position;
			offset.Normalize();
			// The y of the normalized offset is the sine of the camera's elevation. The bounds are
			// sin 5° ≈ 0.087 and sin 60° ≈ 0.866. Only motion further past a bound is cancelled.
			if (vy < 0f && offset.y < Mathf.Sin(limitAngleMin * (float)Math.PI / 180f))
			{
				vy = 0f;
			}
			else if (vy > 0f && offset.y > Mathf.Sin(limitAngleMax * (float)Math.PI / 180f))
			{
				vy = 0f;
			}
			base.transform.RotateAround(motor.transform.position, motor.transform.up, vx * Time.deltaTime);
			base.transform.RotateAround(motor.transform.position, base.transform.right, vy * Time.deltaTime);
			// Each frame the camera turns part of the way toward facing the motor, which keeps it
			// aimed at the motor after the two orbits.
			Quaternion lookRotation = Quaternion.LookRotation(motor.transform.position - base.transform.position);
			base.transform.rotation = Quaternion.Slerp(base.transform.rotation, lookRotation, 5f * Time.deltaTime);
		}
	}

	private void ShowByPos(GameObject pos)
	{
		// The tween starts from the current pose, so a new one can take over mid-tween without a
		// jump.
		tweenPosition.from = base.transform.position;
		tweenPosition.to = pos.transform.position;
		tweenPosition.ResetToBeginning();
		tweenPosition.PlayForward();
		tweenRotation.from = base.transform.localEulerAngles;
		tweenRotation.to = pos.transform.localEulerAngles;
		tweenRotation.ResetToBeginning();
		tweenRotation.PlayForward();
	}

	public void ShowMotorPromo()
	{
		ShowByPos(FullPos);
		MotorPromoCamera.gameObject.SetActive(value: true);
		reflectionFx.mainCamera = MotorPromoCamera;
	}

	public void HideMotorPromo()
	{
		// Restores the pose and the reflection camera that ShowMotorPromo replaced.
		ShowByPos(tempPos);
		MotorPromoCamera.gameObject.SetActive(value: false);
		reflectionFx.mainCamera = base.gameObject.camera;
	}
}
