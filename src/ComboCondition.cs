/*
 * Inspector-set state filter a combo must match to start. Flag fields allow several states, and
 * WalkMode defaults to three modes.
 */
using System;

[Serializable]
public class ComboCondition{
	[EnumFlag]public WalkState WalkState;
	[EnumFlag]public ActorState VikingState;
	public GroundedMode GroundedMode;
	[EnumFlag]public WalkMode WalkMode=WalkMode.Run|WalkMode.Defence|WalkMode.Sprint;
}
