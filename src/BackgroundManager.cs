/*
 * Scrolls tiled parallax backgrounds by recycling their children. BackgroundManager binds each
 * layer to a camera object, by the layer parent's name when none is set, initializes the layer and
 * ticks it every LateUpdate. With layouting on, a BackgroundLayer sorts its children by local x
 * and takes their spacing from the first two. When the tracked camera x passes a switch point, it
 * moves the next child one spacing past the last placement. It records that move on four stacks so
 * it can be undone when the camera goes back. Every frame it also deactivates the children of
 * renderers no camera sees and reactivates them once seen again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BackgroundManager : MonoBehaviour 
{
    /// <summary>
    /// Passed to every layer in Init; when false a layer skips sorting and switching and only does
    /// visibility culling.
    /// </summary>
    public bool Layouting = true;
    public BackgroundLayer[] Layers;

    void Start()
	{

	}

    /// <summary>
    /// A layer does nothing in LateUpdate until its own Init sets _inited. A camera found here by
    /// name must exist and be active, since GameObject.Find ignores inactive objects.
    /// </summary>
    public void Init()
    {
        for (int i = 0; i < Layers.Length; i++)
        {
            if (Layers[i].BackgroundsParent == null)
                continue;

            if (Layers[i].CameraPosition == null)            
                MatchCameraToBackgroundLayer(Layers[i]);
                
            Layers[i].Init(Layouting);
        }
    }

    /// <summary>
    /// Editor context-menu command that only fills missing CameraPosition references, without
    /// initializing any layer.
    /// </summary>
    [ContextMenu("DoMatching")]
    public void DoMatching()
    {
        for (int i = 0; i < Layers.Length; i++)
        {
            if (Layers[i].BackgroundsParent == null)
                continue;

            if (Layers[i].CameraPosition == null)
                MatchCameraToBackgroundLayer(Layers[i]);
        }
    }
    
    /// <summary>
    /// Maps the layer parent's GameObject name to a scene object named ParallaxCamera with a
    /// suffix. A name with no case leaves CameraPosition as it was, which is null on every call
    /// from this class.
    /// </summary>
    void MatchCameraToBackgroundLayer(BackgroundLayer backgroundLayer)
    {        
        switch (backgroundLayer.BackgroundsParent.name)
        {
            case "ForegroundLevel1":          
				backgroundLayer.CameraPosition = GameObject.Find("ParallaxCamera (1.3)");  
				break;
			case "ForegroundLevel2":              
				backgroundLayer.CameraPosition = GameObject.Find("ParallaxCamera (1.1)");  
				break;
			case "BackgroundLevel1":   
				backgroundLayer.CameraPosition = GameObject.Find("ParallaxCamera (1)");
				break;
			case "BackgroundLevel2":  				
				backgroundLayer.CameraPosition = GameObject.Find("ParallaxCamera (0.9)");                        
				break;
            case "BackgroundLevel3 (1)":                                                
				backgroundLayer.CameraPosition = GameObject.Find("ParallaxCamera (0.8)");                        
				break;
            case "BackgroundLevel3":                                                
				backgroundLayer.CameraPosition = GameObject.Find("ParallaxCamera (0.8)");                        
				break;			
			case "BackgroundLevel4":  				
				backgroundLayer.CameraPosition = GameObject.Find("ParallaxCamera (0.5)");                         
				break;		
            case "BackgroundLevel5":              
				backgroundLayer.CameraPosition = GameObject.Find("ParallaxCamera (0.4)");                        
				break;			
            case "BackgroundLevel2_stones":
                backgroundLayer.CameraPosition = GameObject.Find("ParallaxCamera (0.9)");
                break;
            default:break;
        }           
    }

    /// <summary>
    /// Runs after every Update, so camera movement made in Update this frame is already applied
    /// when switch points are tested.
    /// </summary>
    void LateUpdate()
    {
        for (int i = 0; i < Layers.Length; i++)
        {
            if (Layers[i].BackgroundsParent == null)
                continue;

            Layers[i].LateUpdate();
        }
    }

    /// <summary>
    /// Per-child culling record built in BackgroundLayer.Init. Children holds the direct children
    /// that were active at that time, minus fog and army ones. PreviousVisible starts true because
    /// those children start active.
    /// </summary>
    public class BackgroundLayerItem
    {
        public Transform Transform;
        public SpriteRenderer Renderer;
        public List<Transform> Children;
        public bool HasRenderer;
        public bool PreviousVisible = true;

        public void HideChildren()
        {
            for (int i = 0; i < Children.Count; i++)
            {
                Children[i].gameObject.SetActive(false);
            }
            PreviousVisible = false;
        }
        public void ShowChildren()
        {
            for (int i = 0; i < Children.Count; i++)
            {
                Children[i].gameObject.SetActive(true);
            }
            PreviousVisible = true;
        }
    }

	[System.Serializable]
	public class BackgroundLayer 
	{
        /// <summary>
        /// Object whose ParallaxSpeedTarget, or else whose transform, supplies the camera x that
        /// drives switching.
        /// </summary>
        public GameObject CameraPosition;
        public Transform CameraPositionTransform;
        public GameObject BackgroundsParent;   
		public Transform BackgroundsParentTransform;   
        /// <summary>
        /// Sorted by local x when layouting; LayerItems keeps hierarchy order and is used only for
        /// culling.
        /// </summary>
        private List<Transform> _backgrounds = new List<Transform>();

		private List<BackgroundLayerItem> LayerItems = new List<BackgroundLayerItem>();

        private bool Layouting = true;
	    public bool PivotIsCenter;
		private ParallaxSpeedTarget ParallaxTarget;
		/// <summary>
		/// _backgroundPosition is the local position given to the last moved child;
		/// _backgroundShiftVector is the spacing with y and z zeroed.
		/// </summary>
		private Vector3 _backgroundPosition;
        private Vector3 _backgroundPosition_Starting;
		private Vector3 _backgroundShiftVector;

        /// <summary>
        /// Switch point in the parent's local space, and its offset from the parent in world space
        /// with parent rotation and scale applied and parent position removed.
        /// </summary>
        private Vector3 _positonAtWhichBackgroundSwitchShouldHappen;
        private Vector3 _worldSwitchPosition;

        /// <summary>
        /// The four stacks are pushed together in SwitchBackgroundPosition and popped together in
        /// SwitchBackgroundPosition_Back. They always hold the same count, one entry per forward
        /// switch not yet undone.
        /// </summary>
        private Stack<Vector3> _previousPositionsStack = new Stack<Vector3>();
        private Stack<int> _previousIndexStack = new Stack<int>();
        private Stack<Vector3> _worldSwitchPosition_BackStack = new Stack<Vector3>();
        private Stack<Vector3> _positonAtWhichBackgroundSwitchShouldHappen_BackStack = new Stack<Vector3>();

		private int _nextBackgroundIndex;
        private bool _inited;

        /// <summary>
        /// On entry the switch x holds the spacing. With edge pivots and children at local x 0, 10
        /// and 20, it becomes 0 - 5 = -5. With only two children at 0 and 10 it becomes 0 + 5 = 5,
        /// and with centered pivots it is 0.
        /// </summary>
        void InitStartingSwitchPositions(Vector3 position)
        {
            if (PivotIsCenter)
            {
                _positonAtWhichBackgroundSwitchShouldHappen.x = position.x;
            }
            else
            {
                if (_backgrounds.Count > 2)
                {
                    _positonAtWhichBackgroundSwitchShouldHappen.x = position.x - _positonAtWhichBackgroundSwitchShouldHappen.x * 0.5f;
                }
                else
                {
                    _positonAtWhichBackgroundSwitchShouldHappen.x = position.x + _positonAtWhichBackgroundSwitchShouldHappen.x * 0.5f;
                }
            }

            // Keeping an offset rather than a world point lets LateUpdate add the parent's current
            // x, so the switch point follows a moving parent.
            _worldSwitchPosition = BackgroundsParentTransform.TransformPoint(_positonAtWhichBackgroundSwitchShouldHappen) - BackgroundsParentTransform.position;

            // Starts at 1 because child 0 already holds the starting placement; the first switch
            // puts child 1 at its own x.
            _nextBackgroundIndex = 1;
        }

        public void Init(bool layouting)
        {
            Layouting = layouting;
			BackgroundsParentTransform = BackgroundsParent.transform;
			foreach(Transform child in BackgroundsParentTransform)
            {
				_backgrounds.Add(child);
				
				var item = new BackgroundLayerItem();
				item.Transform = child;
				item.Renderer = child.GetComponent<SpriteRenderer>();
				// Fixed at Init: a renderer disabled at this moment is never culled later.
				item.HasRenderer = item.Renderer != null && item.Renderer.enabled;
				item.Children = new List<Transform>();
				
				// save all active direct children for visibility culling
				foreach(Transform t in child)
				{
					if (!t.gameObject.activeSelf)
						continue;
					// fog and army children are never culled
					if (t.gameObject.name.ToLower().StartsWith("fog"))
						continue;
					if (t.gameObject.name.ToLower().StartsWith("army"))
						continue;
					
					item.Children.Add(t);
				}
				
				LayerItems.Add(item);
			}
            // CameraPosition must be non-null here, so matching has to succeed first.
            ParallaxTarget = CameraPosition.GetComponent<ParallaxSpeedTarget>();

            if (CameraPositionTransform == null)
                CameraPositionTransform = CameraPosition.transform;


            if (Layouting)
            {
                // Sorting puts the leftmost child at index 0, which the spacing, start position
                // and index order all depend on.
                _backgrounds.Sort(delegate(Transform x, Transform y)
                {
                    return x.localPosition.x.CompareTo(y.localPosition.x);
                });

                // With fewer than two children _inited stays false and LateUpdate skips this layer
                // entirely, culling included.
                if (_backgrounds.Count > 1)
                {                    
                    _backgroundPosition_Starting = _backgroundPosition = _backgrounds[0].localPosition;                    

                    // Spacing comes from the first two children only: children at 0 and 10 give a
                    // shift of (10, 0, 0) for the whole layer.
                    _backgroundShiftVector = _backgrounds[1].localPosition - _backgroundPosition;
                    _backgroundShiftVector.y = 0;
                    _backgroundShiftVector.z = 0;

                    _positonAtWhichBackgroundSwitchShouldHappen = _backgroundShiftVector;

                    InitStartingSwitchPositions(_backgroundPosition_Starting);

                    _inited = true;
                }
            }
            else
            {
                _inited = true;
            }

			if (ParallaxTarget != null)
            {
                ParallaxTarget.Register(BackgroundsParentTransform);
            }
        }

        public void Hide()
        {
            // Cleared first so LateUpdate stops touching a layer whose parent is inactive.
            _inited = false;
            BackgroundsParent.SetActive(false);
        }

        public void LateUpdate()
        {                    
            if (!_inited)
                return;
						
            // check visibility change
			for(int i = 0; i < LayerItems.Count; i++)
			{
				var item = LayerItems[i];
			    if (!item.HasRenderer)
			        continue;

			    bool visible = true;
			    // A renderer disabled after Init counts as visible, so its children are shown
			    // rather than culled.
			    if (item.Renderer.enabled)
			    {
			        visible = item.Renderer.isVisible;
			    }


			    // Children are toggled only when visibility changes, not every frame.
			    if (visible != item.PreviousVisible)
			    {
                    if (visible)
                        item.ShowChildren();
					else
                        item.HideChildren();
				}
			}					
            
            // At most one switch, forward or back, happens per frame. A camera jump of several
            // spacings is therefore caught up over several frames.
            if (ParallaxTarget != null)
            {
                if (Layouting)
                {
                    // The switch point is kept relative to the parent, so the parent's world x is
                    // added back.
                    if (ParallaxTarget.CameraPosition.x > _worldSwitchPosition.x + BackgroundsParentTransform.position.x)
                    {
                        SwitchBackgroundPosition();
                    }
                    else if (_previousIndexStack.Count > 0)
                    {
						// The back test uses the switch point that triggered the last forward
						// move, so the camera must return past that point.
						if (ParallaxTarget.CameraPosition.x < _worldSwitchPosition_BackStack.Peek().x + BackgroundsParentTransform.position.x)										
							SwitchBackgroundPosition_Back();                        
                    }
                }
            }
            else
            {
                if (Layouting)
                {
                    if (CameraPositionTransform.position.x > _worldSwitchPosition.x + BackgroundsParentTransform.position.x)
                    {
                        SwitchBackgroundPosition();
                    }
                    else if (_previousIndexStack.Count > 0)
                    {
						if (CameraPositionTransform.position.x < _worldSwitchPosition_BackStack.Peek().x + BackgroundsParentTransform.position.x)						
						    SwitchBackgroundPosition_Back();                        
                    }
                }
            }            
        }

        /// <summary>
        /// For an unscaled parent at x 0 with children at 0, 10 and 20, the camera passing -5 moves
        /// child 1 to 10 and sets the point to 5. Passing 5 moves child 2 to 20 and sets the point
        /// to 15. Passing 15 moves child 0 to 30, sets the point to 25 and wraps the index back to
        /// 1.
        /// </summary>
        void SwitchBackgroundPosition()
        {						
            _positonAtWhichBackgroundSwitchShouldHappen_BackStack.Push(_positonAtWhichBackgroundSwitchShouldHappen);
            _worldSwitchPosition_BackStack.Push(_worldSwitchPosition);
            
			_previousIndexStack.Push(_nextBackgroundIndex);

			var backgroundChild = _backgrounds[_nextBackgroundIndex];
		    // The moved child keeps its own y, while z stays that of the first child because the
		    // shift has no z.
		    float prevHeight = backgroundChild.localPosition.y;
            _previousPositionsStack.Push(backgroundChild.transform.localPosition);
			
			// special -- store the previous height position
			_backgroundPosition = _backgroundPosition + _backgroundShiftVector;
            _backgroundPosition.y = prevHeight;

            backgroundChild.transform.localPosition = _backgroundPosition;

            _positonAtWhichBackgroundSwitchShouldHappen = _positonAtWhichBackgroundSwitchShouldHappen + _backgroundShiftVector;
            _worldSwitchPosition = BackgroundsParentTransform.TransformPoint(_positonAtWhichBackgroundSwitchShouldHappen) - BackgroundsParentTransform.position;

            _nextBackgroundIndex = (_nextBackgroundIndex + 1) % _backgrounds.Count;
        }


        /// <summary>
        /// Undoes exactly the last forward switch: the same child gets its saved position back, and
        /// both switch points return to what they were before it.
        /// </summary>
        void SwitchBackgroundPosition_Back()
        {
            _nextBackgroundIndex = _previousIndexStack.Pop();

            var backgroundChild = _backgrounds[_nextBackgroundIndex];
            backgroundChild.transform.localPosition = _previousPositionsStack.Pop();
            
            _positonAtWhichBackgroundSwitchShouldHappen = _positonAtWhichBackgroundSwitchShouldHappen_BackStack.Pop();
            _worldSwitchPosition = _worldSwitchPosition_BackStack.Pop();

            // Once the stack is empty the layer is back to its starting layout; the popped switch
            // points already are the starting ones.
            if (_previousIndexStack.Count == 0)
            {
                // Resetting restores the exact starting vector, including the y that forward
                // switches overwrite.
                _backgroundPosition = _backgroundPosition_Starting;
            }
            else
            {
                _backgroundPosition = _backgroundPosition - _backgroundShiftVector;
            }
        }
	}
}
