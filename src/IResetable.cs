/// <summary>
/// Contract for pooled objects: a pool name plus reset, init and pool hooks.
/// </summary>
public interface IResetable
{
	string ObjectPoolName
	{get;}

	void Reset();
	void Init();
	void ReturnToPool();
	void OnTakenFromPool();

}
