/*
 * Streams a row of pathfinding grid sections along x as the camera moves right. Initialize gathers
 * the child GridComponents into a circular list and starts the first one. With at least two
 * sections, it also derives their x spacing and switches straight to the next one. Each switch
 * disables the section behind, activates and initializes the one ahead, and moves the switch
 * threshold forward by one spacing. When the new grid is ready, its callback starts a coroutine
 * that rebuilds the portals linking it to its left neighbour.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Apex.WorldGeometry;
using Com.LuisPedroFonseca.ProCamera2D;

public class GridManager : MonoBehaviour 
{
    #region Fields

    /// <summary>
    /// When set, the sections are initialized with a 30 ms per-frame budget instead of 4 ms.
    /// </summary>
    public bool IsStarting;

    private List<GridComponent> _grids = new List<GridComponent>();
    private LinkedList<GridComponent> _circularList = new LinkedList<GridComponent>();
    private LinkedListNode<GridComponent> _currentNode;

    private Vector3 _worldPartShiftVector; 
    private Vector3 _positonAtWhichSwitchShouldHappen;

    private GameObject _cameraPositon;
    private bool _initialized;

    private List<GridPortalComponent> _gridPortals = new List<GridPortalComponent>();

    #endregion

    public void Initialize()
    {
        // Repeated calls do nothing.
        if (_initialized)
            return;

        _initialized = true;

        var milisecondsPerFrame = 4;
        if (IsStarting)
            milisecondsPerFrame = 30;

        GetComponentsInChildren(true, _grids);

        // The first section connects through _initialConnectGrid, which also looks for an existing
        // grid left of this object; later sections use _connectGrid.
        _grids[0].Initialize(milisecondsPerFrame, _initialConnectGrid);

        for (int i = 0; i < _grids.Count; i++)
            _circularList.AddLast(_grids[i]);

        _currentNode = _circularList.First;

        if (_grids.Count > 1)
        {
           _worldPartShiftVector = _grids[1].transform.position - _grids[0].transform.position;
            _worldPartShiftVector.y = 0;
            _worldPartShiftVector.z = 0;

            // The threshold starts at half the spacing: with sections 100 apart it starts at 50,
            // and the LoadNextWorldPart call below at once raises it to 150.
            _positonAtWhichSwitchShouldHappen = _worldPartShiftVector * 0.5f;

            LoadNextWorldPart(milisecondsPerFrame);
        }
    }

    void Awake()
    {
    }

    // Use this for initialization
    void Start () {
	}

    #region Main stuff

    void LoadNextWorldPart(int milisecondsPerFrame)
    {
        var previous = _currentNode.PreviousOrLast();
        var next = _currentNode.NextOrFirst();

        // With exactly two sections, previous and next are the same node, so this returns and no
        // switch ever happens.
        if (previous.Value == next.Value)
            return;

        if (previous.Value.grid != null)
            previous.Value.Disable(milisecondsPerFrame);

        // The section behind is deactivated even when it has no grid yet.
        previous.Value.gameObject.SetActive(false);

        _positonAtWhichSwitchShouldHappen += _worldPartShiftVector;

        next.Value.gameObject.SetActive(true);

        next.Value.Initialize(milisecondsPerFrame, _connectGrid);

        _currentNode = next;        
    }

    IEnumerator _waitForBothGrids(GridComponent secondGrid)
    {
        var previous = _currentNode.PreviousOrLast();
        // The left neighbour is rewired only if it is a different, still active section. Its old
        // portal components are destroyed, and once its grid exists the same list is passed to
        // both Connect calls and then cleared.
        if (previous.Value != secondGrid && previous.Value.gameObject.activeInHierarchy)
        {
            previous.Value.GetComponents(_gridPortals);

            if (_gridPortals != null && _gridPortals.Count > 0)
            {
                for (int i = 0; i < _gridPortals.Count; i++)
                    Destroy(_gridPortals[i]);
            }

            // Waits frame by frame until the neighbour's grid has been built.
            while (previous.Value.grid == null)
                yield return null;            

            previous.Value.Connect(NeighbourPosition.Right, _gridPortals);
        }

        secondGrid.Connect(NeighbourPosition.Left, _gridPortals);

        _gridPortals.Clear();
    }

    void _initialConnectGrid(GridComponent grid)
    {        
        grid.Connect(NeighbourPosition.Left, _gridPortals);

        var position = transform.position;
        // Looks 2 units left of this object for a grid known to Apex's own grid manager, a
        // different class from this one.
        position.x -= 2f; 

        var previous = Apex.WorldGeometry.GridManager.instance.GetGridComponent (position);

        if (previous != null)
            previous.Connect(NeighbourPosition.Right, _gridPortals);

        _gridPortals.Clear();
    }

    void _connectGrid(GridComponent grid)
    {        
        StartCoroutine(_waitForBothGrids(grid));        
    }   

    #endregion

    // Update is called once per frame
    void Update ()
    {
        if (_grids.Count < 2)
            return;

        // The camera is looked up lazily and then cached; while no ProCamera2D instance exists, an
        // error is logged every frame.
        if (_cameraPositon == null)
        {
            if (ProCamera2D.Instance == null)
            {
                Debug.LogError("GridManager.Update ProCamera.Instance is null.");
                return;
            }
            _cameraPositon = ProCamera2D.Instance.gameObject;
        }

        // Only x is compared and the threshold only grows, so moving left never brings back an
        // earlier section.
        if (_cameraPositon.transform.position.x > _positonAtWhichSwitchShouldHappen.x)
            LoadNextWorldPart(4);
    }
}
