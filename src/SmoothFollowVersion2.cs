using UnityEngine;

/// <summary>
/// The main camera's follow script. Each frame it turns toward the target's heading, damped by
/// rotationDamping, and stands ChangeCameraPositionBehindTheGameObject along that heading from the
/// target (negative is behind), facing the same way. The stage script changes both per stage.
/// </summary>
public class SmoothFollowVersion2 : MonoBehaviour
{
	public Transform target;
	public float ChangeCameraPositionBehindTheGameObject = -10;
	public float rotationDamping = 3f;

	// Runs after every Update, so the target has already moved this frame.
	public virtual void LateUpdate()
	{
		if (target == null)
			return;

		float currentHeading = Mathf.LerpAngle(transform.eulerAngles.y, target.eulerAngles.y, rotationDamping * Time.deltaTime);
		Quaternion currentRotation = Quaternion.Euler(0, currentHeading, 0);

		transform.position = target.position + currentRotation * new Vector3(0, 0, ChangeCameraPositionBehindTheGameObject);
		transform.rotation = currentRotation;
	}
}
