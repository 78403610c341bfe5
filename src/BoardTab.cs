using General;

using MideRel;

using Rewired;

using System;

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Object that define tab on board.
/// </summary>
[Serializable]
public class BoardTab
{
    public TabHandler boardHandler;
    public BoardManager.BoardMode mode;
    public Animator tabAnimator;
}
