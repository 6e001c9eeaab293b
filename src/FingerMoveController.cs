/*
 * Animates a pointer sprite between two anchor positions. With _moveFlag set, it fades in at the
 * first point, glides to the second, fades out, waits one second and repeats. With _brushFlag set,
 * it fades in and then shuttles back and forth between the points forever. Both modes share _step
 * and _alpha, so if both flags are on, both blocks advance the sprite in the same frame.
 */
using UnityEngine;

public class FingerMoveController : MonoBehaviour
{
	public bool _moveFlag;

	public bool _brushFlag;

	public GameObject _pos1;

	public GameObject _pos2;

	/// <summary>
	/// Anchor positions keep this sprite's own z, so only x and y follow the anchors.
	/// </summary>
	private Vector3 _pos11;

	private Vector3 _pos22;

	/// <summary>
	/// Phase of the animation: 1 fade in, 2 move to the second point, 3 fade out or return, and 4
	/// wait (move mode only).
	/// </summary>
	private int _step;

	private float _alpha;

	private float _timer;

	private void Start()
	{
		_pos11 = new Vector3(_pos1.transform.position.x, _pos1.transform.position.y, base.transform.position.z);
		_pos22 = new Vector3(_pos2.transform.position.x, _pos2.transform.position.y, base.transform.position.z);
		moveReset();
	}

	private void Update()
	{
		if (_moveFlag)
		{
			if (_step == 1)
			{
				base.transform.position = _pos11;
				// Alpha rises by 0.08 per frame, so it passes 1 after 13 frames, at about 1.04,
				// before the step changes.
				if (base.transform.GetComponent<SpriteRenderer>().color.a < 1f)
				{
					_alpha += 0.08f;
					base.transform.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, _alpha);
				}
				else
				{
					_step = 2;
				}
			}
			else if (_step == 2)
			{
				// Movement stops within 0.1 units on x or y rather than on an exact match, at 4
				// units per second.
				if (Mathf.Abs(base.transform.position.x - _pos22.x) > 0.1f || Mathf.Abs(base.transform.position.y - _pos22.y) > 0.1f)
				{
					base.transform.position = Vector3.MoveTowards(base.transform.position, _pos22, Time.deltaTime * 4f);
				}
				else
				{
					_step = 3;
				}
			}
			else if (_step == 3)
			{
				if (base.transform.GetComponent<SpriteRenderer>().color.a > 0f)
				{
					_alpha -= 0.08f;
					base.transform.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, _alpha);
				}
				else
				{
					_step = 4;
				}
			}
			else if (_step == 4)
			{
				// _timer restarts at 1, giving a one-second pause before the loop restarts at the
				// first point.
				_timer -= Time.deltaTime;
				if (_timer < 0f)
				{
					base.transform.position = _pos11;
					_step = 1;
					_timer = 1f;
				}
			}
		}
		if (!_brushFlag)
		{
			return;
		}
		if (_step == 1)
		{
			base.transform.position = _pos11;
			if (base.transform.GetComponent<SpriteRenderer>().color.a < 1f)
			{
				_alpha += 0.08f;
				base.transform.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, _alpha);
			}
			else
			{
				_step = 2;
			}
		}
		else if (_step == 2)
		{
			if (Mathf.Abs(base.transform.position.x - _pos22.x) > 0.1f || Mathf.Abs(base.transform.position.y - _pos22.y) > 0.1f)
			{
				base.transform.position = Vector3.MoveTowards(base.transform.position, _pos22, Time.deltaTime * 4f);
			}
			else
			{
				_step = 3;
			}
		}
		else if (_step == 3)
		{
			// In brush mode, step 3 moves back to the first point and hands back to step 2, so the
			// sprite never fades out.
			if (Mathf.Abs(base.transform.position.x - _pos11.x) > 0.1f || Mathf.Abs(base.transform.position.y - _pos11.y) > 0.1f)
			{
				base.transform.position = Vector3.MoveTowards(base.transform.position, _pos11, Time.deltaTime * 4f);
			}
			else
			{
				_step = 2;
			}
		}
	}

	/// <summary>
	/// Restarts from the first phase, fully transparent at the first point; Start calls this after
	/// computing the anchors.
	/// </summary>
	public void moveReset()
	{
		_step = 1;
		_alpha = 0f;
		_timer = 1f;
		base.transform.position = _pos11;
		base.transform.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, _alpha);
	}

	/// <summary>
	/// Like moveReset, but takes the anchors from scene objects named "UpPos" and "DownPos".
	/// </summary>
	public void moveReset2()
	{
		GameObject upPos = GameObject.Find("UpPos").gameObject;
		GameObject downPos = GameObject.Find("DownPos").gameObject;
		_step = 1;
		_alpha = 0f;
		_timer = 1f;
		_pos11 = new Vector3(upPos.transform.position.x, upPos.transform.position.y, base.transform.position.z);
		_pos22 = new Vector3(downPos.transform.position.x, downPos.transform.position.y, base.transform.position.z);
		base.transform.position = _pos11;
		base.transform.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, _alpha);
	}
}
