/*
 * Serializable chance entry whose item type is ActionButton.
 */
using System;

[Serializable]
public class ActionButtonChance : ChanceItem<ActionButton>
{
}
