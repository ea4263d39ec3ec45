/*
 * Shows or hides its object through a NguiVisibilityControl, and whenever the bound boolean turns
 * true it scrolls the content object with a TweenPosition from sourcePosition to targetPosition
 * over duration seconds, shaped by Anim. The visibility members all forward to that shared
 * control, which Awake must set up with this gameObject before values arrive.
 */
using Assets.Common.Extensions;
using UnityEngine;

public class CreditsMovement : NguiBooleanBinding, IVisibilityBinding
{
	public AnimationCurve Anim;
	private NguiVisibilityControl _nvc = new NguiVisibilityControl();

	public bool Visible
	{
		get { return _nvc.Visible; }
	}

	public bool ObjectVisible
	{
		get { return _nvc.ObjectVisible; }
	}

	public bool ComponentVisible
	{
		get { return _nvc.ComponentVisible; }
	}

	public void InvalidateParent()
	{
		_nvc.InvalidateParent();
	}

	public GameObject content;
	public Vector3 sourcePosition = new Vector3(0,0,0);
	public Vector3 targetPosition = new Vector3(0,1000,0);
	public float duration = 10f;

	Vector3 scale;

	public override void Awake()
	{
		base.Awake();
		_nvc.Awake(gameObject);
	}

	protected override void ApplyNewValue(bool newValue)
	{
		_nvc.ApplyNewValue(newValue);
		if (newValue)
		{
			var tweener = content.GetOrAddComponent<TweenPosition>();
			tweener.from = sourcePosition;
			tweener.to = targetPosition;
			tweener.duration = duration;
			tweener.animationCurve = Anim;
			tweener.enabled = true;
			tweener.ResetToBeginning();
			tweener.PlayForward();
			// When a pass ends, this handler resets the tween to its start and plays it again with
			// the current field values, so the content keeps scrolling in a loop.
			tweener.onFinished.Add(new EventDelegate(()=>
			{
				tweener.from = sourcePosition;
				tweener.to = targetPosition;
				tweener.duration = duration;
				tweener.animationCurve = Anim;
				tweener.ResetToBeginning();
				tweener.PlayForward();
			}));
		}
	}
}
