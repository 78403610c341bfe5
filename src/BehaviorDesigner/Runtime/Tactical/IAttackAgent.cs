namespace BehaviorDesigner.Runtime.Tactical
{
	public interface IAttackAgent
	{
		float AttackDistance();

		float MinimalDistance();

		bool CanAttack();

		float AttackAngle();

		/// <summary>
		/// Callers pass the target object, not a position.
		/// </summary>
		bool Attack(UnityEngine.Transform target);
	}
}
