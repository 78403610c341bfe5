/// <summary>
/// Stands in for another Stats object: every overridden state and creature property reads from and
/// writes to the wrapped instance. Init must run before any property is used, and after Clear the
/// properties throw because nothing is wrapped. Init hooks this object's ActorStateChanged.Invoke
/// onto the wrapped stats' ActorStateChanged, so changes there are raised here too. Init first
/// unhooks any earlier wrapped instance, so calling Init again does not forward events twice.
/// </summary>
public class AffectedStats : Stats
{
    private Stats _stats;

    public void Init(Stats stats)
    {
        if (_stats != null) _stats.ActorStateChanged.Remove(ActorStateChanged.Invoke);
        _stats = stats;
        _stats.ActorStateChanged.Add(ActorStateChanged.Invoke);
    }

    public override ActorState ActorState
    {
        get => _stats.ActorState;
        set
        {
            if (_stats.ActorState == value)
                return;

            _stats.ActorState = value;
        }
    }

    public override WalkState WalkState
    {
        get => _stats.WalkState;
        set => _stats.WalkState = value;
    }

    public override CreatureSize CreatureSize
    {
        get => _stats.CreatureSize;
        set => _stats.CreatureSize = value;
    }

    public override CreatureSubtype CreatureSubtype
    {
        get => _stats.CreatureSubtype;
        set => _stats.CreatureSubtype = value;
    }

    public override CreatureType CreatureType
    {
        get => _stats.CreatureType;
        set => _stats.CreatureType = value;
    }

    public override WalkMode WalkMode
    {
        get => _stats.WalkMode;
        set => _stats.WalkMode = value;
    }

    public void Clear()
    {
        if (_stats != null) _stats.ActorStateChanged.Remove(ActorStateChanged.Invoke);
        _stats = null;
    }
}
