using UnityEngine;

/// <summary>
/// Blast of an exploding car or creep: every other car within reach takes damage and is thrown.
/// </summary>
public class Explosion
{
	public static void CreateExplosion(Vector3 position, float damageFactor, float radiusFactor, float forceFactor, int sourceId)
	{
		VisualEffectManager.i.Show(VisualEffectManager.EXPLOSION_1, position, Quaternion.identity, VisualEffectManager.LOC_ABOVE);
		SolvaRaAudioManager.PlayExplosion();

		float reach = Globals.Data.explosionRadius * radiusFactor;
		float power = Globals.Data.explosionPower * damageFactor;
		float force = Globals.Data.explosionForce * forceFactor;

		foreach (Car car in SceneGameManager.activeCars.ToArray())
		{
			if (car.gameObject.GetInstanceID() == sourceId || !car.gameObject.activeInHierarchy)
				continue;

			if (!MathUtil.squaredDistanceLargerThan(position.x, position.y, car.transform.position.x, car.transform.position.y, reach * reach))
				car.ApplyExplosionDamage(position, power, force, reach);
		}
	}
}
