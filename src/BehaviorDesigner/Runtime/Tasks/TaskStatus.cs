/*
 * Enumerates task states; Inactive is 0, so it is the default, followed by Failure, Success and
 * Running.
 */
namespace BehaviorDesigner.Runtime.Tasks
{
	public enum TaskStatus
	{
		Inactive,
		Failure,
		Success,
		Running
	}
}
