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
			if (_move_delay > 0)
			{
				_move_delay -= Time.deltaTime;
			}
			else
			{
				_move_timer = Mathf.Min(_move_timer + Time.deltaTime, _move_duration);
				float t = _move_duration > 0 ? _move_timer / _move_duration : 1;
				transform.localPosition = _move_from + (_move_to - _move_from) * t;
				_moving = t < 1;
			}
		}

		if (_rotating)
		{
			_rotate_timer = Mathf.Min(_rotate_timer + Time.deltaTime, _rotate_duration);
			float t = _rotate_duration > 0 ? _rotate_timer / _rotate_duration : 1;
			transform.localRotation = Quaternion.Euler(0, 0, _rotate_from + _rotate_by * t);
			_rotating = t < 1;
		}

		if (_popping)
		{
			if (_pop_delay > 0)
			{
				_pop_delay -= Time.deltaTime;
			}
			else
			{
				_pop_timer = Mathf.Min(_pop_timer + Time.deltaTime, _pop_duration);
				float t = _pop_duration > 0 ? _pop_timer / _pop_duration : 1;
				transform.localScale = Vector3.one * (_pop_scale * t);
				_popping = t < 1;
			}
		}
	}
}
