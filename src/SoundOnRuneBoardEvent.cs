/*
 * Plays a sound when a BoardManager hub raises the chosen RuneBoardEvents.
 */
using UnityEngine;

public class SoundOnRuneBoardEvent : SoundOnHubEvent<BoardManager, RuneBoardEventsArgs, RuneBoardEvents>
{
}
