/*
 * Declares shared contracts used across the game and the Apex pathfinding, load-balancing and
 * service layers, as interfaces, enums and delegates with no implementation of their own. Actors
 * are exposed through IActorBrain, and the generic event-hub interfaces tie an owner type, an
 * argument type and an event type together so handlers and hubs agree on all three. The
 * pathfinding interfaces split the work into factories for cost, move-cost and smoother
 * strategies, an engine that processes IPathRequest objects, preprocessors that expose a priority,
 * and a service that queues requests. No state is held here, and all behavior comes from the
 * implementing types.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Apex.Common;

#pragma warning disable 618

public interface IHaveSceneField
{
    bool ValidateSceneField();
    SceneField[] GetScenes();
}

/// <summary>
/// Implemented by all actors.
/// GameObject: GameObject of actor
/// Name: name of actor
/// Transform: Transform of GameObject
/// GetDropChanceModificator: returns the drop chance modifier
/// </summary>
public interface IActorBrain
{
    Transform Transform
    {
        get;
    }

    GameObject GameObject
    {
        get;
    }

    string Name
    {
        get;
    }

    float GetDropChanceModificator();
    /// <summary>
    /// Spine is also part of the contract, though the summary above leaves it out, so implementers
    /// must supply a SkeletonAnimation.
    /// </summary>
    SkeletonAnimation Spine { get; }
}

internal interface IBoardTabs
{
    void Init(LobbyPlayer player, BoardManager boardManager);
    void UpdateTab();
    void RefreshTab(bool allTabsDone);
    bool IsCompleted();
}

public interface IHaveTranslation
{
    void UpdateLocalization();
}

public interface IEffectCounter
{
    bool IsInEffect { get; }
}

public interface IStaminaManager
{
    bool CanUseStamina();
    void UseStamina();
}

public interface IConditionManager
{
    bool CheckComboConditions(ComboCondition conditions);
    bool IsAbleToUlti();
}

/// <summary>
/// T1 must be a MonoBehaviour that itself implements IHaveEventHub with the same three type
/// arguments, and T2 must be an argument whose Event is a T3, so the Filter type uses the same T1,
/// T2 and T3 as the owner's EventHub.
/// </summary>
public interface IOnEventHandler<T1, T2, T3>
    where T1 : MonoBehaviour, IHaveEventHub<T1, T2, T3>
    where T2 : IEventHubArgument<T3>
{
    EventFilters<T1, T2, T3> Filter { get; set; }
}

/// <summary>
/// Only T2 is constrained here, so any type can own a hub, and the MonoBehaviour requirement on T1
/// applies only through IOnEventHandler.
/// </summary>
public interface IHaveEventHub<T1, T2, T3>
    where T2 : IEventHubArgument<T3>
{
    EventHub<T1, T2, T3> EventHub { get; }
}

/// <summary>
/// Each hub argument carries the event itself as a T, the other actor as an IActorBrain, and one
/// float value.
/// </summary>
public interface IEventHubArgument<T>
{
    T Event { get; }
    IActorBrain OtherActor { get; }
    float Value { get; }
}

public interface ISkeletonAnimation
{
    event UpdateBonesDelegate UpdateLocal;
    event UpdateBonesDelegate UpdateWorld;
    event UpdateBonesDelegate UpdateComplete;
    void LateUpdate();
    Spine.Skeleton Skeleton { get; }
}

/// <summary>
/// The delegate receives the ISkeletonAnimation that raised it, so one handler can be attached to
/// several skeletons and still tell them apart.
/// </summary>
public delegate void UpdateBonesDelegate(ISkeletonAnimation skeletonRenderer);

public delegate void ChannelMessage(Irc.ChannelMessageEventArgs channelMessageArgs);
public delegate void Connected();
public delegate void ExceptionThrown(System.Exception exeption);
public delegate void ServerMessage(string message);
public delegate void UserJoined(Irc.UserJoinedEventArgs userJoinedArgs);
public delegate void UserLeft(Irc.UserLeftEventArgs userLeftArgs);
public delegate void SROptionsPropertyChanged(object sender, string propertyName);

namespace Apex
{
    public interface IGameObjectComponent
    {
        GameObject gameObject { get; }
    }

    public interface ISupportRuntimeStateChange
    {
        void ReevaluateState();
    }
}

namespace Apex.Common
{
   public interface IHaveAttributes
   {
      AttributeMask attributes { get; }
   }

   [EntityAttributesEnum]
   public enum DefaultEntityAttributesEnum
   {
      None = 0
   }
}

namespace Apex.DataStructures
{
   /// <summary>
   /// Only count and a getter indexer are required, so implementers need not allow writes.
   /// </summary>
   public interface IIndexable<T>
   {
      Int32 count { get; }
      T this[Int32 idx] { get; }
   }

   public enum HeightLookupType
   {
      Dictionary,
      QuadTree
   }

   public enum QueueType
   {
      Min,
      Max
   }

   public interface ISortable<T>
   {
      // IList itself
      void Sort();
      void Sort(IComparer<T> comparer);
      // Additional
      void Sort(Int32 index, Int32 length);
      void Sort(Int32 index, Int32 length, IComparer<T> comparer);
   }
}

namespace Apex.LoadBalancing
{
    using System;

    public interface ILoadBalanced
   {
      Nullable<Single> ExecuteUpdate(Single deltaTime, Single nextInterval);
      Boolean repeat { get; }
   }

   public interface IMarshaller
   {
      void ExecuteOnMainThread(Action a);
   }
}

namespace Apex.PathFinding
{
   public interface ICellCostStrategyFactory
   {
      ICellCostStrategy CreateCostStrategy();
   }

   public interface ICellCostStrategy
   {
      /// <summary>
      /// unitProperties is typed as object, so each strategy must cast it to whatever unit data it
      /// expects.
      /// </summary>
      Int32 GetCellCost(Apex.WorldGeometry.IGridCell cell, object unitProperties);
   }

   public interface IDirectPather
   {
      IPathRequest ResolveDirectPath(IPathRequest req);
   }

   public interface IMoveCostFactory
   {
      Apex.PathFinding.MoveCost.IMoveCost CreateMoveCostProvider();
   }

   public interface INeedPath
   {
      void ConsumePathResult(PathResult result);
   }

   public interface IPathingEngine
   {
      void ProcessRequest(IPathRequest request);
      System.Collections.IEnumerator ProcessRequestCoroutine(IPathRequest request);
   }

   public interface IRequestPreProcessor
   {
      Int32 priority { get; }
      Boolean PreProcess(IPathRequest request);
   }

   public interface IPathSmootherFactory
   {
      ISmoothPaths CreateSmoother();
   }

   public interface ISmoothPaths
   {
      Path Smooth(IPathNode goal, Int32 maxPathLength, IPathRequest request, ICellCostStrategy costStrategy);
   }

   /// <summary>
   /// This interface extends IDisposable, so whoever creates a path service owns it and should
   /// dispose of it, and the second QueueRequest overload adds an Int32 priority.
   /// </summary>
   public interface IPathService : IDisposable
   {
      void QueueRequest(IPathRequest request);
      void QueueRequest(IPathRequest request, Int32 priority);
   }

   /// <summary>
   /// A portal node is at once a path node, a grid cell and a positioned object, and partner is
   /// typed as another IPortalNode.
   /// </summary>
   public interface IPortalNode : IPathNode, Apex.WorldGeometry.IGridCell, Apex.WorldGeometry.IPositioned
   {
      Apex.WorldGeometry.GridPortal portal { get; }
      IPortalNode partner { get; }
      Int32 GetHeuristic(IPathNode goal, Apex.PathFinding.MoveCost.IMoveCost moveCostProvider);
      Int32 GetHeuristic(IPathNode node, IPathNode goal, Apex.PathFinding.MoveCost.IMoveCost moveCostProvider);
      Int32 GetCost(Apex.WorldGeometry.IPositioned from, Apex.WorldGeometry.IPositioned to, Apex.PathFinding.MoveCost.IMoveCost costProvider);
      Apex.WorldGeometry.IGrid Execute(Transform unit, Apex.WorldGeometry.IPositioned to, Action callWhenComplete);
   }

   public enum PathingEngineType
   {
      Astar,
      JumpPointSearch
   }

   /// <summary>
   /// Members have no explicit values, so they run from Running = 0 to CompletePartial = 8, and
   /// inserting or reordering members changes any stored numbers.
   /// </summary>
   public enum PathingStatus
   {
     /// <summary>
     /// Pathing request started but had not yet finished.
     /// </summary>
     Running,
     /// <summary>
     /// A path could not be found because some of the nodes are not accessible.
     /// </summary>
     Failed,
     /// <summary>
     /// The request is no longer valid and has been discarded.
     /// </summary>
     Decayed,
     /// <summary>
     /// The start node of the request is outside the grid
     /// </summary>
     StartOutsideGrid,
     /// <summary>
     /// The goal of the request is not on the grid.
     /// </summary>
     EndOutsideGrid,
     /// <summary>
     /// The request failed because no path could be found and so none exists.
     /// </summary>
     NoRouteExists,
     /// <summary>
     /// The end of the path, the destination cell, was not available and is blocked.
     /// </summary>
     DestinationBlocked,
     /// <summary>
     /// Pathing complete
     /// </summary>
     Complete,
     CompletePartial
   }

   /// <summary>
   /// The callback gets the unit, its current destination and the current path, and returns a Path.
   /// </summary>
   public delegate Path ReplanCallback(UnityEngine.GameObject unit, Apex.WorldGeometry.IPositioned currentDestination, Path path);

   public enum ReplanMode
   {
      AtInterval,
      Dynamic,
      NoReplan
   }

   public enum RequestType
   {
     Normal,
     IntelOnly
   }
}

namespace Apex.PathFinding.MoveCost
{
   public interface IMoveCost
   {
      Int32 baseMoveCost { get; }
      Int32 GetMoveCost(Apex.WorldGeometry.IPositioned current, Apex.WorldGeometry.IPositioned other);
      Int32 GetHeuristic(Apex.WorldGeometry.IPositioned current, Apex.WorldGeometry.IPositioned goal);
   }
}

namespace Apex.Services
{
   public interface ILayerMask
   {
      /// <summary>
      /// This mirrors UnityEngine.LayerMask: value holds the bitmask, and the three methods convert
      /// between layer indices, names and masks.
      /// </summary>
      int value { get; set; }

      string LayerToName(Int32 layer);
      Int32 NameToLayer(String layerName);
      Int32 GetMask(String[] layerNames);
   }

   public interface IMessageBusFactory
   {
      IMessageBus CreateMessageBus();
   }

   public interface IHandleMessage<T>
   {
      void Handle(T message);
   }
}
