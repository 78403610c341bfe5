/*
 * Drives one animated avatar on the world map: it sets its skin, hair and level-based attachments,
 * tweens it toward a target while playing the walk animation, and faces it left or right by
 * flipping the skeleton's x scale. Init must run before movement, because SetAnimToWalk reads the
 * walk animation name that Init stores. Update keeps the skeleton's z tied to its height every
 * frame.
 */
using Spine.Unity;
using System;
using UnityEngine;

public class MapPlayerAvatar : MonoBehaviour
{
	public SkeletonAnimation skeleton;

	private string walkAnim;
    public LobbyPlayer player;
	public float walkTimeScale = 2;

	public void Update()
	{
		if (skeleton != null)
		{
			// Higher avatars get a larger z. For example, y = 500 gives z = 0.5 - 1 = -0.5, and y
			// = -200 gives z = -1.2.
			UpdateZ(skeleton.transform.position.y * 0.001f - 1f);
		}
	}

	private void UpdateZ(float z)
	{
		skeleton.transform.position = new Vector3(skeleton.transform.position.x, skeleton.transform.position.y, z);
	}

	/// <summary>
	/// The tween time is speed times the 2D distance. For example, speed 0.1 over a distance of 5
	/// gives 0.5 seconds. With dontCalculateDistance, distance stays 1, so the time is just speed.
	/// The idle animation is restored before result is called.
	/// </summary>
	public void MovePlayer(Vector3 target, float speed, LeanTweenType tweenType, Action result, bool dontCalculateDistance = false)
	{
        RotatePlayer(transform.position, target);
		SetAnimToWalk();
		float distance = 1f;
        if (!dontCalculateDistance)
        {
            distance = Vector2.Distance(transform.position, target);
        }

        LeanTween.move(gameObject, target, speed * distance).setEase(tweenType).setOnComplete(() =>
		{
			SetAnimToIdle();
			result();
		});
	}

	public void Init(string skinName, string walkAnim, MideRel.StoredViking storedViking, LobbyPlayer player)
	{
        this.player = player;
		gameObject.SetActive(true);
		SetSkin(skinName);
		this.walkAnim = walkAnim;
		if (storedViking != null)
		{
			SetHairColor(storedViking.VikingHairColor);

			// Levels 0 through VikingLevel inclusive are replayed in order, so a later level's
			// on/off change overrides an earlier one on the same slot. LevelingData needs at least
			// VikingLevel + 1 entries.
			for (int i = 0; i <= storedViking.VikingLevel; i++)
			{
				LevelDefinition lvlDef = ClanManager.Instance.GetSpecificViking(storedViking.VikingType, storedViking.Sex).LevelingData[i];

				for (int j = 0; j < lvlDef.OnLevelGained.Count; j++)
				{
					AttachmentChangeDefinition att = lvlDef.OnLevelGained[j];

					if (att.Action == AttachmentChngeAction.TurnOn)
					{
						skeleton.skeleton.SetAttachment(att.SlotName, att.AttachmentName);
					}
					else
					{
						skeleton.skeleton.SetAttachment(att.SlotName, null);
					}
				}
			}
		}
	}

	private void SetHairColor(Color color)
	{
		VikingSkeletonUtils.SetHairColor(skeleton, color);
	}

	private void SetSkin(string skinName)
	{
		if (skinName == null || skinName == string.Empty)
		{
			Spine.Skin[] skins = skeleton.skeletonDataAsset.GetSkeletonData(true).Skins.Items;
			// Random.Range with ints excludes the upper bound, so this picks any skin but the
			// default one at index 0.
			Spine.Skin randomSkin = skins[UnityEngine.Random.Range(1, skins.Length)];
			skinName = randomSkin.Name;
		}
		skeleton.skeleton.SetSkin(skinName);
		skeleton.skeleton.SetToSetupPose();
	}

	public void SetAnimToIdle()
	{
		if (skeleton == null)
		{
			return;
		}
		skeleton.AnimationName = "idle";
		skeleton.timeScale = 1;
	}

	public void SetAnimToWalk()
	{
		if (skeleton == null)
		{
			return;
		}
		skeleton.AnimationName = walkAnim;
		skeleton.timeScale = walkTimeScale;
	}

	public void RotatePlayer(Vector2 start, Vector2 end)
	{
		if (skeleton == null)
		{
			return;
		}
		Vector2 facingDirection = Vector2.zero;
		// When both x values are equal, no direction is chosen and the current facing is kept.
		if (start.x < end.x)
		{
			facingDirection = Vector2.right;
		}
		else if (start.x > end.x)
		{
			facingDirection = Vector2.left;
		}
		if (facingDirection == Vector2.zero)
		{
			return;
		}
		if (facingDirection == Vector2.right)
		{
			//Check if we're already facing right.
			if (skeleton.transform.localScale.x > 0) { return; }
			// A positive x scale means facing right, so flipping the sign turns the skeleton
			// around.
			skeleton.transform.localScale = new Vector3(skeleton.transform.localScale.x * -1f, skeleton.transform.localScale.y,
				skeleton.transform.localScale.z);
		}
		if (facingDirection == Vector2.left)
		{
			//Check if we're already facing left.
			if (skeleton.transform.localScale.x < 0) { return; }
			//Rotating skeleton.
			skeleton.transform.localScale = new Vector3(skeleton.transform.localScale.x * -1f, skeleton.transform.localScale.y,
				skeleton.transform.localScale.z);
		}
	}
}
