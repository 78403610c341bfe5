using System;
using System.Diagnostics;
using UnityEngine;
using Object = System.Object;

#if UNITY_XBOXONE
using Microsoft.Xbox.Services.CloudGame;
#endif

namespace DataPlatform
{
	public class Events
	{
		[Conditional("UNITY_XBOXONE")]
		public static void SendBroken_button(string UserId, ref Guid PlayerSessionId, int Count) {
		}

		[Conditional("UNITY_XBOXONE")]
		public static void SendCollectGlorry(string UserId, ref Guid PlayerSessionId, int Count) {
		}

		[Conditional("UNITY_XBOXONE")]
		public static void SendCollectValkyriaSkills(string UserId, ref Guid PlayerSessionId, int Count) {
		}

		[Conditional("UNITY_XBOXONE")]
		public static void SendCompleteAsArcher(string UserId, ref Guid PlayerSessionId, int Count) {
		}

		[Conditional("UNITY_XBOXONE")]
		public static void SendCompleteAsBerserk(string UserId, ref Guid PlayerSessionId, int Count) {
		}

		[Conditional("UNITY_XBOXONE")]
		public static void SendCompleteAsJarl(string UserId, ref Guid PlayerSessionId, int Count) {
		}

		[Conditional("UNITY_XBOXONE")]
		public static void SendCompleteAsSkald(string UserId, ref Guid PlayerSessionId, int Count) {
		}

		[Conditional("UNITY_XBOXONE")]
		public static void SendCompleteAsThrall(string UserId, ref Guid PlayerSessionId, int Count) {
		}

		[Conditional("UNITY_XBOXONE")]
		public static void SendCompleteAsVolva(string UserId, ref Guid PlayerSessionId, int Count) {
		}

		[Conditional("UNITY_XBOXONE")]
		public static void SendCompleteAsWarrior(string UserId, ref Guid PlayerSessionId, int Count) {
		}

		[Conditional("UNITY_XBOXONE")]
		public static void SendDamageInSingleLevel(string UserId, ref Guid PlayerSessionId, int Count) {
		}

		[Conditional("UNITY_XBOXONE")]
		public static void SendGameProgress(string UserId, ref Guid PlayerSessionId, float CompletionPercent) {
		}

		[Conditional("UNITY_XBOXONE")]
		public static void SendGhostPower(string UserId, ref Guid PlayerSessionId, int Count) {
		}

		[Conditional("UNITY_XBOXONE")]
		public static void SendHitRatioPerfect(string UserId, ref Guid PlayerSessionId, int Count) {
		}

		[Conditional("UNITY_XBOXONE")]
		public static void SendKillBoss1(string UserId, ref Guid PlayerSessionId, int Count) {
		}

		[Conditional("UNITY_XBOXONE")]
		public static void SendKillBoss2(string UserId, ref Guid PlayerSessionId, int Count) {
		}

		[Conditional("UNITY_XBOXONE")]
		public static void SendKillBoss3(string UserId, ref Guid PlayerSessionId, int Count) {
		}

		[Conditional("UNITY_XBOXONE")]
		public static void SendKillBoss4(string UserId, ref Guid PlayerSessionId, int Count) {
		}

		[Conditional("UNITY_XBOXONE")]
		public static void SendKilledEnemies(string UserId, ref Guid PlayerSessionId, int Count) {
		}

		[Conditional("UNITY_XBOXONE")]
		public static void SendKillEnemyByEnemy(string UserId, ref Guid PlayerSessionId, int Count) {
		}

		[Conditional("UNITY_XBOXONE")]
		public static void SendKillWithBarrel(string UserId, ref Guid PlayerSessionId, int Count) {
		}

		[Conditional("UNITY_XBOXONE")]
		public static void SendMultikill(string UserId, ref Guid PlayerSessionId, int Count) {
		}

		[Conditional("UNITY_XBOXONE")]
		public static void SendNoHit(string UserId, ref Guid PlayerSessionId, int Count) {
		}

		[Conditional("UNITY_XBOXONE")]
		public static void SendPerfectSummon(string UserId, ref Guid PlayerSessionId, int Count) {
		}

		[Conditional("UNITY_XBOXONE")]
		public static void SendShield(string UserId, ref Guid PlayerSessionId, int Count) {
		}

		[Conditional("UNITY_XBOXONE")]
		public static void SendSingleVikingKilledEnemiesCount(string UserId, ref Guid PlayerSessionId, int Count) {
		}

		[Conditional("UNITY_XBOXONE")]
		public static void SendStrongestSingleHit(string UserId, ref Guid PlayerSessionId, int Count) {
		}

		[Conditional("UNITY_XBOXONE")]
		public static void SendTrapKill(string UserId, ref Guid PlayerSessionId, int Count) {
		}

		[Conditional("UNITY_XBOXONE")]
		public static void SendUnlockClans(string UserId, ref Guid PlayerSessionId, int Count) {
		}

		[Conditional("UNITY_XBOXONE")]
		public static void SendUseDifferentVikings(string UserId, ref Guid PlayerSessionId, int Count) {
		}

		[Conditional("UNITY_XBOXONE")]
		public static void SendUsingUlti(string UserId, ref Guid PlayerSessionId, int Count) {
		}

		[Conditional("UNITY_XBOXONE")]
		public static void SendValkiriaStat(string UserId, ref Guid PlayerSessionId, int Count) {
		}

		[Conditional("UNITY_XBOXONE")]
		public static void SendWasteOnUpgrade(string UserId, ref Guid PlayerSessionId, int Count) {
		}
	}
}
