/*
 * Switches the gameplay camera through PlayExeMessage on click.
 */
using UnityEngine;

public class CameraButton : MonoBehaviour
{
	public void OnClick()
	{
		PlayExeMessage.instance.ChangeCamera();
	}
}
