using UnityEngine;
using System;
public class CEffectProperty : ICloneable{
	public GameObject effectObject;
	public ParticleEmitter[] emitter;
	
	public int effectNum;
	/// <summary>
	/// startTime and lifeTime start at -1 unless the six-argument constructor sets them.
	/// </summary>
	public float startTime = -1;
	public float lifeTime = -1;
	public Vector3 effectPos;
	public float elapseTime;
	public int effectStyle;
	public bool followObject;

	public CEffectProperty(int _effectNum, float _startTime, float _lifeTime, Vector3 _effectPos, int _effectStyle,bool _followObject)
	{
		effectNum = _effectNum;
		startTime = _startTime;
		lifeTime = _lifeTime;
		effectPos = _effectPos;
		effectStyle = _effectStyle;
		followObject = _followObject;
	}

	/// <summary>
	/// Leaves every field at its default, apart from the -1 start and life times; Clone builds on
	/// this before copying values.
	/// </summary>
	public CEffectProperty()
	{}
	#region ICloneable Members

	/// <summary>
	/// Returns a new object holding the six constructor values; effectPos is a Vector3 struct, so
	/// changing the copy's position leaves this one unchanged.
	/// </summary>
	public object Clone()
	{
		CEffectProperty copy = new CEffectProperty();
		copy.effectNum = effectNum;
		copy.startTime = startTime;
		copy.lifeTime = lifeTime;
		copy.effectPos = effectPos;
		copy.effectStyle = effectStyle;
		// effectObject, emitter and elapseTime are not copied.
		copy.followObject = followObject;

		return copy;
	}

	#endregion
}
