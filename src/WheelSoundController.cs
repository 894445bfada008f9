using UnityEngine;

/// <summary>
/// Plays a tick sound each time the object's Z rotation crosses into another sector of sectorAngle
/// degrees.
/// </summary>
public class WheelSoundController : MonoBehaviour 
{
	[SerializeField]
	protected float sectorAngle;
	private Quaternion lastRotation;
	private Transform cachedTransform;
	private int lastSector;
	
	public Transform CachedTransform
	{
		get
		{
			if (cachedTransform == null)
			{
				cachedTransform = transform;
			}
			return cachedTransform;
		}
	}

	protected void Update()
	{
		if (CachedTransform.localRotation != lastRotation)
		{
			lastRotation = CachedTransform.localRotation;
			// The sector index is the truncated quotient: with sectorAngle 30, a Z angle of 95
			// falls in sector 3.
			var currentSector = (int) (CachedTransform.localEulerAngles.z/sectorAngle);

			if (currentSector != lastSector)
			{
				lastSector = currentSector;
				MasterAudio.PlaySound("Wheel Rotation Loop");
			}
		}
	}
}
