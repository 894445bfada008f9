/*
 * NGUI tweener that rotates its transform about Z by lerping an angle in degrees from 'from' to
 * 'to'. Because the angle is lerped before conversion, a range such as 0 to -720 gives two full
 * turns.
 */
using UnityEngine;

public class TweenRotationZ : UITweener
{
	public float from;
	public float to;

	public Transform cachedTransform
	{
		get
		{
			if (mTrans == null)
				mTrans = transform;
			return mTrans;
		}
	}

	private Transform mTrans;

	public Quaternion rotation
	{
		get { return cachedTransform.localRotation; }
		set { cachedTransform.localRotation = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished) 
	{
		float val = Mathf.Lerp(from, to, factor);
		cachedTransform.localRotation = Quaternion.Euler(0f, 0f, val);
	}

	/// <summary>
	/// Start tween
	/// </summary>
	public static TweenRotationZ Begin(GameObject go, float duration, float rot) 
	{
		TweenRotationZ comp = UITweener.Begin<TweenRotationZ>(go, duration);
		comp.from = comp.rotation.eulerAngles.z;
		comp.to = rot;
		
		// A zero or negative duration jumps straight to the end angle and disables the tweener.
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
