/*
 * Ramps a float linearly from a start to an end value over a duration in milliseconds, once or
 * repeatedly. The owner must call Update every frame, since nothing here advances on its own.
 * Example: with time 500 and a 0.016 s frame, phase grows by 0.032 per call, so the ramp ends
 * after about 31 frames.
 */
using UnityEngine;

public class Interpolator {
	protected float _value;
	protected float time;
	protected float fromValue;
	protected float toValue;
	protected float phase;
	protected bool doLoop;
	/// <summary>
	/// True only during the Update call in which phase reaches 1; cleared at the start of every
	/// Update.
	/// </summary>
	public bool endReached;
	public bool stopped = true;
	
	/// <summary>
	/// Does not touch phase, so while time is above 0 the next Update overwrites this value.
	/// </summary>
	public void setValue(float _value) {
		this._value = _value;
	}
	public float getValue() {
		return _value;
	}

	public void setTime(float time) {
		this.time = time;
	}

	public void setTo(float start, float end, float time) {
		fromValue = start;
		toValue = end;
		this.time = time;
		doLoop = false;
		phase = 0;
		stopped = false;
	}
	
	/// <summary>
	/// Starts the ramp from the current value instead of an explicit start.
	/// </summary>
	public void setTo(float end, float time) {
		fromValue = _value;
		toValue = end;
		this.time = time;
		doLoop = false;
		phase = 0;
		stopped = false;
	}
	
	public void setLoopTo (float begin, float end, float time) {
		this.time = time;
		fromValue = begin;
		toValue = end;
		doLoop = true;
		phase = 0;
		stopped = false;
	}
	
	// Update is called once per frame
	public void Update () {
		endReached = false;
		// A time of 0 or less leaves the value untouched.
		if(time > 0) {
			// Equivalent to phase != 1 || doLoop: a one-shot ramp stops advancing once held at 1.
			if((phase != 1 && !doLoop) || doLoop) {
				phase += Time.deltaTime*1000/time;
			}
			if(phase >= 1) {
				endReached = true;
				if(doLoop) {
					// Subtracting 1 keeps any overshoot, so 1.2 becomes 0.2 and loop timing does
					// not drift.
					phase --;
				}else {
					stopped = true;
					phase = 1;
				}
			}
			// Uses the phase once held at 1 or wrapped, so the value stays within from..to.
			_value = fromValue + phase*(toValue-fromValue);
		}
	}
}
