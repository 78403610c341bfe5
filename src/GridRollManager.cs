/*
 * Rolls a ring of pathfinding grid sections along x beneath a target. When the target passes the
 * threshold, the section behind is disabled, and the section ahead is moved one spacing past the
 * last slot, activated and initialized; then the threshold advances. Because sections are
 * repositioned rather than only toggled, the same few sections are reused as the target keeps
 * moving right. Each new grid's ready callback starts a coroutine that rebuilds portals to its
 * left neighbour.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Apex.WorldGeometry;

public class GridRollManager : MonoBehaviour
{
    #region Fields

    public GameObject Target;

    public bool TrackCamera = true;

    private List<GridComponent> _grids = new List<GridComponent>();
    private LinkedList<GridComponent> _circularList = new LinkedList<GridComponent>();
    private LinkedListNode<GridComponent> _currentNode;

    private Vector3 _worldPartPosition;
    private Vector3 _worldPartShiftVector;
    private Vector3 _positonAtWhichSwitchShouldHappen;

    List<GridPortalComponent> _gridPortals = new List<GridPortalComponent>();

    #endregion
    void Awake()
    {
        // At least two child sections are required, because _grids[1] is read below to measure the
        // spacing.
        GetComponentsInChildren(true, _grids);

        _grids[0].Initialize(30, null);

        for (int i = 0; i < _grids.Count; i++)
            _circularList.AddLast(_grids[i]);

        _currentNode = _circularList.First;

        // The slot where the next section is placed; it starts at the first section and grows by
        // one spacing per load.
        _worldPartPosition = _grids[0].transform.position;

        _worldPartShiftVector = _grids[1].transform.position - _grids[0].transform.position;
        _worldPartShiftVector.y = 0;
        _worldPartShiftVector.z = 0;        

        _positonAtWhichSwitchShouldHappen = _worldPartShiftVector * 0.5f;

        LoadNextWorldPart(30);
    }   

    #region Main stuff

    void LoadNextWorldPart(int milisecondsPerFrame)
    {
        var previous = _currentNode.PreviousOrLast();
        var next = _currentNode.NextOrFirst();

        // With two sections, previous and next are the same node. That section is disabled, moved
        // one spacing ahead and reinitialized, while the current one stays in place.
        if (previous.Value.grid != null)
            previous.Value.Disable(milisecondsPerFrame);

        previous.Value.gameObject.SetActive(false);

        _worldPartPosition += _worldPartShiftVector;
        
        next.Value.transform.position = _worldPartPosition;

        _positonAtWhichSwitchShouldHappen += _worldPartShiftVector;

        next.Value.gameObject.SetActive(true);       

        next.Value.Initialize(milisecondsPerFrame, _connectGrid);

        _currentNode = next;
    }

    IEnumerator _waitForBothGrids(GridComponent secondGrid)
    {
        var previous = _currentNode.PreviousOrLast();

        // The previous section's portal components are destroyed before its grid is awaited, and
        // the same list then goes to both Connect calls.
        previous.Value.GetComponents(_gridPortals);

        if (_gridPortals != null && _gridPortals.Count > 0)
        {
            for (int i = 0; i < _gridPortals.Count; i++)
                Destroy(_gridPortals[i]);
        }

        while (previous.Value.grid == null)
            yield return null;

        previous.Value.Connect(NeighbourPosition.Right, _gridPortals);
        secondGrid.Connect(NeighbourPosition.Left, _gridPortals);

        _gridPortals.Clear();
    }

    void _connectGrid(GridComponent grid)
    {
        StartCoroutine(_waitForBothGrids(grid));
    }    

    #endregion

	void Update ()
    {
        // Only x is compared, so the roll advances only while the target moves right.
        if (Target.transform.position.x > _positonAtWhichSwitchShouldHappen.x)
            LoadNextWorldPart(4);
    }
}
