using System;
using UnityEngine;
/// <summary>
/// Per-actor state; only a real change of ActorState raises ActorStateChanged.
/// </summary>
[System.Serializable]
public class Stats {

	/// <summary>
	/// How fast this actor moves
	/// </summary>
    public GroundedMode GroundedMode { get; set;}

	/// <summary>
	/// Is this actor standing or crouching
	/// </summary>
	public virtual WalkState WalkState { get; set; }

	/// <summary>
	/// Determine who activates things when this object moves into them
	/// </summary>
	public virtual WalkMode  WalkMode { get; set; }

	/// <summary>
	/// Whether this actorState is moving or unavailable
	/// </summary>
	public virtual ActorState ActorState {
		get {return _actorState;}
		set
		{
            // Setting the same state again is ignored, so listeners hear only real transitions.
            if (_actorState == value)
                return;
			_actorState = value;
            ActorStateChanged.Invoke(this, value);
		}
	}
	/// <summary>
	/// How big this actor is
	/// </summary>
    [SerializeField]
	private CreatureSize _creatureSize;

	public virtual CreatureSize CreatureSize
	{
		get {
			return _creatureSize;
		}
		set
		{
			_creatureSize = value;
		}
	}

    [SerializeField]
    public CreatureType _creatureType;
    public virtual CreatureType CreatureType
    {
        get
        {
            return _creatureType;
        }
        set
        {
            _creatureType = value;
        }
    }

    [SerializeField]
    public CreatureSubtype _creatureSubtype;
    public virtual CreatureSubtype CreatureSubtype
    {
        get
        {
            return _creatureSubtype;
        }
        set
        {
            _creatureSubtype = value;
        }
    }


	protected ActorState _actorState;
    public GenericEvent<Stats, ActorState> ActorStateChanged = new GenericEvent<Stats, ActorState>();
}
