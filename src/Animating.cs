using UnityEngine;

/// <summary>
/// Simple motions run over time in Update: a move to a local position, a turn about z and a popup
/// that grows the object from nothing to a scale. Each call returns this so that calls chain.
/// </summary>
public class Animating : MonoBehaviour
{
	bool _moving;
	float _move_delay;
	float _move_duration;
	float _move_timer;
	Vector3 _move_from;
	Vector3 _move_to;

	bool _rotating;
	float _rotate_duration;
	float _rotate_timer;
	float _rotate_from;
	float _rotate_by;

	bool _popping;
	float _pop_delay;
	float _pop_duration;
	float _pop_timer;
	float _pop_scale;

	public Animating MoveTo(float duration, Vector3 position, float delay)
	{
		_moving = true;
		_move_duration = duration;
		_move_delay = delay;
		_move_timer = 0;
		_move_to = position;
		return this;
	}

	public Animating RotateBy(float duration, float degrees)
	{
		_rotating = true;
		_rotate_duration = duration;
		_rotate_timer = 0;
		_rotate_from = transform.localEulerAngles.z;
		_rotate_by = degrees;
		return this;
	}

	public Animating Popup(float delay, float scale, float duration)
	{
		_popping = true;
		_pop_delay = delay;
		_pop_duration = duration;
		_pop_timer = 0;
		_pop_scale = scale;
		transform.localScale = Vector3.zero;
		return this;
	}

	void Update()
	{
		if (_moving)
		{
			if (_move_timer == 0 && _move_delay <= 0)
				_move_from = transform.localPosition;
			float t = Progress(ref _move_delay, ref _move_timer, _move_duration);
			if (t >= 0)
			{
				transform.localPosition = _move_from + (_move_to - _move_from) * t;
				_moving = t < 1;
			}
		}

		if (_rotating)
		{
			float none = 0;
			float t = Progress(ref none, ref _rotate_timer, _rotate_duration);
			transform.localRotation = Quaternion.Euler(0, 0, _rotate_from + _rotate_by * t);
			_rotating = t < 1;
		}

		if (_popping)
		{
			float t = Progress(ref _pop_delay, ref _pop_timer, _pop_duration);
			if (t >= 0)
			{
				transform.localScale = Vector3.one * (_pop_scale * t);
				_popping = t < 1;
			}
		}
	}

	// How far a motion has run, from 0 to 1, once its delay has passed; -1 while it still waits.
	static float Progress(ref float delay, ref float timer, float duration)
	{
		if (delay > 0)
		{
			delay -= Time.deltaTime;
			return -1;
		}
		timer = Mathf.Min(timer + Time.deltaTime, duration);
		return duration > 0 ? timer / duration : 1;
	}
}
