namespace BehaviorDesigner.Runtime.Tactical
{
	public interface IAttackAgent
	{
		float AttackDistance();

		float MinimalDistance();

		bool CanAttack();

		float AttackAngle();

		/// <summary>
		/// Parameter is named targetPosition but typed Transform, so callers pass the target
		/// object.
		/// </summary>
		bool Attack(UnityEngine.Transform targetPosition);
	}
}
