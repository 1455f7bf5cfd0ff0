/*
 * Contract for objects a Missile can target: a transform, a targeted flag, the current missile and
 * a hit callback.
 */
using UnityEngine;

public interface IBersaglioPerMissile
{
	Transform PrendiTransform { get; }

	bool Bersagliato { get; set; }

	Missile MissileCheMiBersaglia { get; set; }

	void ColpitoDalMissile(Missile missile);
}
