/*
 * Declares a contract for objects that take an amount of damage and report whether they are alive.
 */
namespace BehaviorDesigner.Runtime.Tactical
{
	public interface IDamageable
	{
		void Damage(float amount);

		bool IsAlive();
	}
}
